/*
 * Enumerates which way a node port faces: input or output.
 */
namespace SageInternal
{
    public enum SageNodePortDirection
    {
        Input,
        Output,
    }
}
