/*
 * Callback signature that receives the node link that was removed.
 */
namespace SageInternal
{
    public delegate void NodeLinkRemovedDelegate(ISageNodeLink nodeLink);
}
