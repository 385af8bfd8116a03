/*
 * Lists the kinds of node slot; it shares most names with SageNodeType and adds
 * FloatBlendController, FloatBlendEntry and AnimListStateCollection.
 */
namespace SageInternal
{
    public enum SageNodeSlotType
    {
        Base,
        FloatVariable,
        AnimationClip,
        FloatBlendController,
        FloatBlendEntry,
        BlendGraphState,
        AnimListState,
        AnimListStateCollection,
        FloatMin,
        FloatMax,
        ConditionState,
        Trigger,
    }
}
