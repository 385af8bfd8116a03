/*
 * Graph node of the animation-clip type that, after the base initialization, adds an
 * animation-clip slot through the factory.
 */
namespace SageInternal
{
	public class SageAnimationClipNode : SageBaseNode
	{
		#region Properties
		#region Implementation ISageNode

		public override SageNodeType NodeType
		{
			get { return SageNodeType.AnimationClip; }
		}
		#endregion
		#endregion

		#region Public Methods
		#region Overrides SageBaseNode
		public override void Init()
		{
			base.Init();
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.AnimationClip);
		}
		#endregion
		#endregion
	}
}
