/*
 * State node of the condition-state type. Init runs the base setup first, then adds a
 * condition-state slot through the factory.
 */
namespace SageInternal
{
	public class SageConditionStateNode : SageBaseStateNode
	{
		#region Properties
		#region Implementation ISageNode

		public override SageNodeType NodeType
		{
			get { return SageNodeType.ConditionState; }
		}
		#endregion
		#endregion

		#region Public Methods
		#region Overrides SageBaseNode
		public override void Init()
		{
			base.Init();
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.ConditionState);
		}
		#endregion
		#endregion
	}
}
