/*
 * Callback signature that receives the variable instance that was added.
 */
namespace SageInternal
{
    public delegate void VariableAddedDelegate(ISageVariable variable);
}
