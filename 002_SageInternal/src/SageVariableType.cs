/*
 * Variable kinds, with None and Input alongside the plain value types.
 */
namespace SageInternal
{
    public enum SageVariableType
    {
        None,
        Integer,
        Float,
        Bool,
        String,
        Vector2,
        Vector3,
        Vector4,
        Color,
        Input,
    }
}
