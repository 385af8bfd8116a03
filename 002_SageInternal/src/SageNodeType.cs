/*
 * Lists the kinds of node: variables, clips, blends, states, min/max, conditions and triggers.
 */
namespace SageInternal
{
    public enum SageNodeType
    {
        Base,
        FloatVariable,
        AnimationClip,
        FloatBlend,
        BlendGraphState,
        AnimListState,
        FloatMin,
        FloatMax,
        ConditionState,
        Trigger,
    }
}
