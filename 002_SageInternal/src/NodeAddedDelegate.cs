/*
 * Callback signature that receives the node instance that was added.
 */
namespace SageInternal
{
    public delegate void NodeAddedDelegate(ISageNode node);
}
