/*
 * Callback signature that receives the library instance that was removed.
 */
namespace SageInternal
{
    public delegate void LibraryRemovedDelegate(ISageLibrary library);
}
