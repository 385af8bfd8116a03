/*
 * Lists the kinds of node link; Base is its only member.
 */
namespace SageInternal
{
    public enum SageNodeLinkType
    {
        Base,
    }
}
