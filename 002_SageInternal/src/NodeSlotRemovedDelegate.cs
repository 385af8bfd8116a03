/*
 * Callback signature that receives the node slot that was removed.
 */
namespace SageInternal
{
    public delegate void NodeSlotRemovedDelegate(ISageNodeSlot nodeSlot);
}
