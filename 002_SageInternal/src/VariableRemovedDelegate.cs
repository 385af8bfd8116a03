/*
 * Callback signature that receives the variable instance that was removed.
 */
namespace SageInternal
{
    public delegate void VariableRemovedDelegate(ISageVariable variable);
}
