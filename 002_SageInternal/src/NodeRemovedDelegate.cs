/*
 * Callback signature that receives the node instance that was removed.
 */
namespace SageInternal
{
    public delegate void NodeRemovedDelegate(ISageNode node);
}
