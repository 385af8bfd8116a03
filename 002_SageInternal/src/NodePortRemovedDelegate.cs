/*
 * Callback signature that receives the node port that was removed.
 */
namespace SageInternal
{
    public delegate void NodePortRemovedDelegate(ISageNodePort nodePort);
}
