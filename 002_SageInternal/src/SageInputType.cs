/*
 * Enumerates the kinds of input: button, axis and stick.
 */
namespace SageInternal
{
    public enum SageInputType
    {
        Button,
        Axis,
        Stick,
    }
}
