/*
 * Defines graph node types that each report a fixed node type and, in Init, ask SageFactory for
 * slots of matching kinds. The float min and max nodes and the blend graph state node each run
 * base setup and then request one slot. The float blend node requests a controller slot and two
 * entry slots. The anim list state node extends the blend graph state node with its own node type
 * and slot requests.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SageInternal {
#region Floats
	public class SageFloatMinNode : SageBaseNode {
		public override SageNodeType NodeType { get { return SageNodeType.FloatMin; } }
		public SageFloatMinNode() { }
		public override void Init() {
			base.Init();
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.FloatMin);
		}
	}

	public class SageFloatMaxNode : SageBaseNode {
		public override SageNodeType NodeType { get { return SageNodeType.FloatMax; } }
		public SageFloatMaxNode() { }
		public override void Init() {
			base.Init();
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.FloatMax);
		}
	}
#endregion

#region States
	public class SageBlendGraphStateNode : SageBaseStateNode {
		public override SageNodeType NodeType { get { return SageNodeType.BlendGraphState; } }
		public SageBlendGraphStateNode() { }
		public override void Init() {
			base.Init();
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.BlendGraphState);
		}
	}
#endregion

#region Blends
	public class SageFloatBlendNode : SageBaseNode {
		public override SageNodeType NodeType { get { return SageNodeType.FloatBlend; } }
		public SageFloatBlendNode() { }
		
		public override void Init() {
			base.Init();
			// The controller slot is requested before the entries, and the entry request is made
			// twice, once per input to blend.
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.FloatBlendController);
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.FloatBlendEntry);
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.FloatBlendEntry);
		}
	}
#endregion

#region Anim List
	public class SageAnimListStateNode : SageBlendGraphStateNode {
		public override SageNodeType NodeType { get { return SageNodeType.AnimListState; } }
		public SageAnimListStateNode() { }
		
		
		/// <summary>
		/// This override does its own work and does not call base.Init, so only the two slot kinds
		/// below are requested here.
		/// </summary>
		public override void Init() {
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.AnimListState);
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.AnimListStateCollection);
		}
	}
#endregion
}
