/*
 * Callback signature that receives the node slot that was added.
 */
namespace SageInternal
{
    public delegate void NodeSlotAddedDelegate(ISageNodeSlot nodeSlot);
}
