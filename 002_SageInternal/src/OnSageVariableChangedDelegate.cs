/*
 * Change callback that carries a variable type tag plus its value as object.
 */
namespace SageInternal
{
    public delegate void OnSageVariableChangedDelegate(SageVariableType variableType, object value);
}
