/*
 * Callback that takes a library asset and an instance and returns a bool.
 */
namespace SageInternal
{
    public delegate bool RequestLibraryDebugStopDelegate(SageLibraryAsset libraryAsset, ISageLibrary library);
}
