/*
 * Lists the kinds of node port; Base is its only member.
 */
namespace SageInternal
{
    public enum SageNodePortType
    {
        Base,
    }
}
