/*
 * Callback signature that receives the node port that was added.
 */
namespace SageInternal
{
    public delegate void NodePortAddedDelegate(ISageNodePort nodePort);
}
