/*
 * Callback signature that receives the library instance that was added.
 */
namespace SageInternal
{
    public delegate void LibraryAddedDelegate(ISageLibrary library);
}
