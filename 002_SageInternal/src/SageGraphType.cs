/*
 * Enumerates the kinds of graph: base, blend and state.
 */
namespace SageInternal
{
    public enum SageGraphType
    {
        Base,
        Blend,
        State,
    }
}
