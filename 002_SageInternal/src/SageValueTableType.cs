/*
 * Value table kinds: a Templated form plus one for each value type.
 */
namespace SageInternal
{
    public enum SageValueTableType
    {
        Templated,
        Float,
        Int,
        String,
        Bool,
        Vector2,
        Vector3,
        Vector4,
        Color,
    }
}
