/*
 * Callback that takes a library asset and an instance and returns an ISageLibrary.
 */
namespace SageInternal
{
    public delegate ISageLibrary RequestLibraryDebugStartDelegate(SageLibraryAsset libraryAsset, ISageLibrary library);
}
