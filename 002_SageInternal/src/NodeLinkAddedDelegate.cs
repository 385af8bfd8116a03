/*
 * Callback signature that receives the node link that was added.
 */
namespace SageInternal
{
    public delegate void NodeLinkAddedDelegate(ISageNodeLink nodeLink);
}
