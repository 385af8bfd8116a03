/*
 * Checks the Sage animation runtime from outside, mostly through a SageController built by
 * Scene.Soldier with the SoldierSL library and nine half-second clips. Each test plays frames,
 * then reads back machine states, float variables and the weight, speed, layer or enabled flag of
 * clips on the soldier's Animation. The later tests build libraries, graphs, nodes and links
 * directly with SageFactory, feed values through ports and round-trip libraries through their
 * config. A controller with no library is checked last for its failing calls and logged messages.
 */
using System.Collections.Generic;
using SageInternal;
using UnityEngine;
using Xunit;

// The Sage animation library, through the soldier's SageController on the SoldierSL library, as
// the player builds it.
public class SageTests : Scene
{
	/// <summary>
	/// After the two frames Soldier plays, ten more leave Main running in Idle while Arms is not
	/// started; the idle weight is split between Idle and IdleLook, so only their sum is checked
	/// against 1.
	/// </summary>
	[Fact]
	public void StartActiveMachineDrivesTheAnimation()
	{
		SageController sage = Soldier(typeof(SoldierSL_GameController));
		Play("frames 10");

		Assert.True(sage.IsStateMachineActive("Main"));
		Assert.False(sage.IsStateMachineActive("Arms"));
		Assert.Equal("Idle", sage.GetStateMachineCurrentState("Main"));
		Assert.Equal(1f, Weight("Idle") + Weight("IdleLook"), 3);
	}

	[Fact]
	public void FloatVariablesChangeAtTheirRateUnlessInstant()
	{
		SageController sage = Soldier(typeof(SoldierSL_GameController));

		Assert.True(sage.SetFloat("Direction", 90f));
		Play("frames 1");
		// Without the instant flag the value moves by one frame's step toward 90: 720 × 0.033 =
		// 23.76 after a single frame.
		Assert.Equal(720f * 0.033f, sage.GetFloat("Direction"), 2);
		// Passing true as the third argument sets the value at once, with no frame played.
		Assert.True(sage.SetFloat("Direction", -90f, true));
		Assert.Equal(-90f, sage.GetFloat("Direction"));
		Assert.True(sage.SetFloat("Speed", 5f));
		// SetFloat returns true for 5, yet the value read back before any frame is 1.5.
		Assert.Equal(1.5f, sage.GetFloat("Speed"));

		// An unknown name returns false and logs the quoted message to Output.
		Assert.False(sage.SetFloat("Height", 1f));
		Assert.Contains("Unable to find variable on Sage Controller, \"Height\"", Output);
		// Adds a variable of type None, read from an empty config, to the controller's own
		// library; SetFloat then finds "Default" but rejects it for its type rather than reporting
		// it missing.
		SageFactory.CreateVariable(sage.LibraryRuntime, SageVariableType.None).ReadFromConfig(new SageVariableConfig());
		Assert.False(sage.SetFloat("Default", 1f));
		Assert.Contains("Invalid variable type found on Sage Controller, \"Default\"", Output);
	}

	[Fact]
	public void StateMachinesStartAndStop()
	{
		SageController sage = Soldier(typeof(SoldierSL_GameController));

		// The machine name is given in lower case and still starts "Arms", and the third argument
		// makes Fire its current state.
		Assert.True(sage.StartStateMachine("arms", 0.1f, "Fire"));
		Play("frames 5");
		Assert.True(sage.IsStateMachineActive("Arms"));
		Assert.Equal("Fire", sage.GetStateMachineCurrentState("Arms"));
		Assert.Equal(1f, Weight("ArmsFire"), 3);
		// The Arms machine's clip plays on animation layer 1.
		Assert.Equal(1, Find("Soldier").animation["ArmsFire"].layer);

		// StopStateMachine clears the active flag at once, while the clip is only disabled after
		// the five frames that follow.
		Assert.True(sage.StopStateMachine("Arms", 0.1f));
		Assert.False(sage.IsStateMachineActive("Arms"));
		Play("frames 5");
		Assert.False(Find("Soldier").animation["ArmsFire"].enabled);

		// Once everything is stopped, stopping Main again returns false, and so does starting
		// "Legs", a machine the library does not have.
		Assert.True(sage.StopAllStateMachines());
		Assert.False(sage.IsStateMachineActive("Main"));
		Assert.False(sage.StopStateMachine("Main"));
		Assert.False(sage.StartStateMachine("Legs"));
	}

	[Fact]
	public void TransitionsFollowTheStatesRules()
	{
		SageController sage = Soldier(typeof(SoldierSL_GameController));

		// Idle reaches Jump only through a running Move.
		Assert.False(sage.TransistionToState("Main", "Jump"));
		// Speed 1 lets Main leave Idle for Move within three frames.
		sage.SetFloat("Speed", 1f);
		Play("frames 3");
		Assert.Equal("Move", sage.GetStateMachineCurrentState("Main"));
		Assert.True(sage.TransistionToState("Main", "Jump"));
		Assert.Equal("Jump", sage.GetStateMachineCurrentState("Main"));

		// A jump that plays out goes back to Move, and stopping goes back to Idle.
		Play("frames 20");
		Assert.Equal("Move", sage.GetStateMachineCurrentState("Main"));
		sage.SetFloat("Speed", 0f);
		Play("frames 3");
		Assert.Equal("Idle", sage.GetStateMachineCurrentState("Main"));

		// ForceState goes to Reload straight from Idle, outside the transition rules that refused
		// Jump; a state Main does not have returns false.
		Assert.True(sage.ForceState("Main", "Reload"));
		Assert.Equal("Reload", sage.GetStateMachineCurrentState("Main"));
		Assert.False(sage.ForceState("Main", "Crouch"));
	}

	[Fact]
	public void MoveBlendsItsClipsByDirectionAndSpeed()
	{
		SageController sage = Soldier(typeof(SoldierSL_GameController));
		// Direction is set at once to 90, Speed without the instant flag, and twenty frames let
		// both settle before the weights are read.
		sage.SetFloat("Direction", 90f, true);
		sage.SetFloat("Speed", 1.5f);
		Play("frames 20");

		Assert.Equal(1f, Weight("RunRight"), 3);
		Assert.Equal(0f, Weight("RunForward"), 3);
		// The run clip's playback speed follows the Speed value, 1.5.
		Assert.Equal(1.5f, Find("Soldier").animation["RunRight"].speed, 3);
		// Soldier points movementTarget at the soldier itself, so running moves its transform: at
		// direction 90 it moves along +x only.
		Vector3 at = Find("Soldier").transform.position;
		Assert.True(at.x > 0.5f && at.z == 0f); // a side-step to the right

		// An instant change reaches the running blend: left, then forward.
		sage.SetFloat("Direction", -90f, true);
		Play("frames 20");
		Assert.Equal(1f, Weight("RunLeft"), 3);
		Assert.True(Find("Soldier").transform.position.x < at.x);
		sage.SetFloat("Direction", 0f, true);
		Play("frames 20");
		Assert.Equal(1f, Weight("RunForward"), 3);
		Assert.Equal(0f, Weight("RunLeft"), 3);
		Assert.True(Find("Soldier").transform.position.z > 0.5f);
	}

	[Fact]
	public void EditedConditionsStillJudgeTheVariable()
	{
		SageController sage = Soldier(typeof(SoldierSL_GameController));

		// At speed 0, starting on speed >= 0.1 does not start; at speed 1 it does.
		Condition(sage, "StartMoving").ConditionType = SageConditionStateNodeSlot.SageConditionType.GreaterEqual;
		Play("frames 3");
		Assert.Equal("Idle", sage.GetStateMachineCurrentState("Main"));
		sage.SetFloat("Speed", 1f);
		Play("frames 3");
		Assert.Equal("Move", sage.GetStateMachineCurrentState("Main"));

		// Running at 1, stopping on speed <= 0.2, or its reaction set again, does not stop.
		Condition(sage, "StopMoving").ConditionValue = 0.2f;
		Play("frames 3");
		Assert.Equal("Move", sage.GetStateMachineCurrentState("Main"));
		// Changing only the reaction still leaves Move, with Speed at 1 well above 0.2.
		Condition(sage, "StopMoving").ConditionReaction = SageConditionStateNodeSlot.SageConditionReaction.Transisiton;
		Play("frames 3");
		Assert.Equal("Move", sage.GetStateMachineCurrentState("Main"));
	}

	/// <summary>
	/// Returns the first slot of the Main graph's state node with the given name, cast to a
	/// condition slot; null when no state node has that name, and an InvalidCastException when its
	/// first slot is another kind.
	/// </summary>
	private static SageConditionStateNodeSlot Condition(SageController sage, string name)
	{
		foreach (ISageNode node in sage.LibraryRuntime.FindStateGraph("Main").Nodes)
		{
			if (node is SageBaseStateNode && ((SageBaseStateNode)node).Name == name) return (SageConditionStateNodeSlot)node.Slots[0];
		}
		return null;
	}

	[Fact]
	public void TriggerMessageMovesActiveGraphs()
	{
		SageController sage = Soldier(typeof(SoldierSL_GameController));
		// The Trigger message carries StartFire into Main, which is in Fire after a single frame.
		Play("send Soldier Trigger StartFire", "frames 1");
		Assert.Equal("Fire", sage.GetStateMachineCurrentState("Main"));

		// Forty more frames let the half-second Fire clip end and Main return to Idle.
		Play("frames 40");
		Assert.Equal("Idle", sage.GetStateMachineCurrentState("Main"));
	}

	[Fact]
	public void SuspendPlaysAnAnimationThenResumes()
	{
		SageController sage = Soldier(typeof(SoldierSL_GameController));

		// The global speed becomes the playback speed of whichever idle clip is enabled.
		Assert.True(sage.SetGlobalSpeed(2f));
		Play("frames 1");
		Assert.Equal(2f, sage.GetGlobalSpeed());
		AnimationState idle = Find("Soldier").animation["Idle"].enabled ? Find("Soldier").animation["Idle"] : Find("Soldier").animation["IdleLook"];
		Assert.Equal(2f, idle.speed);

		// Wave is not one of the soldier's clips, so nothing is suspended; Reload is, and while
		// suspended a second Suspend returns false.
		Assert.False(sage.SuspendAndPlayAnimation("Wave", 1f, 0.1f, 0.1f));
		Assert.True(sage.SuspendAndPlayAnimation("Reload", 1f, 0.1f, 0.1f));
		Assert.True(sage.IsSuspended());
		Assert.False(sage.Suspend(0.1f));
		// After the fade in, Reload has the full weight and the idle clips have none.
		Play("frames 6");
		Assert.Equal(1f, Weight("Reload"), 3);
		Assert.Equal(0f, Weight("Idle") + Weight("IdleLook"), 3);

		// Once the half-second Reload has played and faded, the controller resumes by itself and
		// the idle clips take the weight back.
		Play("frames 20");
		Assert.False(sage.IsSuspended());
		Assert.False(Find("Soldier").animation["Reload"].enabled);
		Assert.Equal(1f, Weight("Idle") + Weight("IdleLook"), 3);

		// With a fade time of 0, Suspend and Resume each show fully after one frame.
		Assert.True(sage.Suspend(0f));
		Play("frames 1");
		Assert.Equal(0f, Weight("Idle") + Weight("IdleLook"), 3);
		Assert.True(sage.Resume(0f));
		Play("frames 1");
		Assert.Equal(1f, Weight("Idle") + Weight("IdleLook"), 3);
	}

	[Fact]
	public void StateDelegatesHearEnterUpdateAndExit()
	{
		SageController sage = Soldier(typeof(SoldierSL_GameController));
		List<string> heard = new List<string>();
		// Delegates are bound by machine and state name; an unknown state returns false and binds
		// nothing.
		Assert.True(sage.SetStateEnteredDelegate("Main", "Fire", () => heard.Add("entered")));
		Assert.True(sage.SetStateUpdatedDelegate("Main", "Fire", dt => heard.Add("updated")));
		Assert.True(sage.SetStateExitedDelegate("Main", "Fire", () => heard.Add("exited")));
		Assert.False(sage.SetStateEnteredDelegate("Main", "Crouch", () => { }));

		// Entering Fire calls the entered delegate once, each of the two frames calls the updated
		// one, and forcing Idle calls the exited one, in that order.
		sage.ForceState("Main", "Fire");
		Play("frames 2");
		sage.ForceState("Main", "Idle");

		Assert.Equal(new[] { "entered", "updated", "updated", "exited" }, heard.ToArray());
	}

	[Fact]
	public void FactoryBuildsLibrariesAndTheirConfigRoundTrips()
	{
		List<string> events = new List<string>();
		LibraryAddedDelegate added = l => events.Add("library");
		NodeLinkAddedDelegate linked = l => events.Add("link");
		// OnLibraryAdded and OnNodeLinkAdded are static, so the handlers are removed in finally
		// even when an assertion throws, and later tests don't record into this list.
		SageFactory.OnLibraryAdded += added;
		SageFactory.OnNodeLinkAdded += linked;
		try
		{
			ISageLibrary library = SageFactory.CreateLibrary();
			ISageFloatVariable speed = (ISageFloatVariable)SageFactory.CreateVariable(library, SageVariableType.Float);
			ISageBlendGraph graph = (ISageBlendGraph)SageFactory.CreateGraph(library, SageGraphType.Blend);
			ISageNode variableNode = SageFactory.CreateNode(graph, SageNodeType.FloatVariable);
			((SageFloatVariableNodeSlot)variableNode.Slots[0]).FloatVariable = speed;
			ISageNode min = SageFactory.CreateNode(graph, SageNodeType.FloatMin);
			// The input port is passed first and the source output second.
			ISageNodeLink link = SageFactory.CreateNodeLink(SageNodeLinkType.Base, min.Slots[0].Inputs[0], variableNode.Slots[0].Outputs[0]);

			// The link is made output to input, and carries what its source sends.
			Assert.Same(variableNode.Slots[0].Outputs[0], link.Source);
			Assert.Null(SageFactory.CreateNodeLink(SageNodeLinkType.Base, variableNode.Slots[0].Outputs[0], min.Slots[0].Inputs[0]));
			variableNode.Slots[0].Outputs[0].Value = 0.25f;
			// FloatMin with one linked input yields that input, 0.25.
			Assert.Equal(0.25f, min.Slots[0].Outputs[0].Value);

			// WriteToConfig then CreateLibrary rebuilds a second library keeping the Guids of
			// library, variable and graph; the new float variable is found there under the name
			// "default".
			ISageLibrary copy = SageFactory.CreateLibrary(library.WriteToConfig());
			Assert.Equal(library.Guid, copy.Guid);
			Assert.Equal(speed.Guid, copy.FindVariable("default").Guid);
			ISageGraph copiedGraph = copy.FindBlendGraph(graph.Guid);
			Assert.Equal(2, copiedGraph.Nodes.Count);
			// The copy keeps node order and rebuilds the link from the first node's output to the
			// second node's input.
			Assert.Equal(copiedGraph.Nodes[0].Slots[0].Outputs[0], copiedGraph.Nodes[1].Slots[0].Inputs[0].Links[0].Source);

			// RemoveNodeLink empties the input's link list, and RemoveGraph drops the graph from
			// the library's lookup.
			Assert.True(SageFactory.RemoveNodeLink(link));
			Assert.Empty(min.Slots[0].Inputs[0].Links);
			Assert.True(SageFactory.RemoveGraph(library, graph));
			Assert.Null(library.FindBlendGraph(graph.Guid));
			Assert.Equal(new[] { "library", "link", "link", "library" }, events.ToArray());

			// With null as first argument, RequestLibraryDebugStart hands the library back, yet no
			// debug session is active afterward and stopping it returns false.
			Assert.Same(library, SageFactory.RequestLibraryDebugStart(null, library));
			Assert.False(SageFactory.RequestLibraryDebugStop(null, library));
			Assert.False(SageFactory.LibraryDebugActive);
		}
		finally
		{
			SageFactory.OnLibraryAdded -= added;
			SageFactory.OnNodeLinkAdded -= linked;
		}
	}

	[Fact]
	public void FloatNodesCombineInputsOfAnyRange()
	{
		ISageGraph graph = SageFactory.CreateGraph(SageFactory.CreateLibrary(), SageGraphType.Blend);
		ISageNodePort a = SageFactory.CreateNode(graph, SageNodeType.FloatVariable).Slots[0].Outputs[0];
		ISageNodePort b = SageFactory.CreateNode(graph, SageNodeType.FloatVariable).Slots[0].Outputs[0];
		ISageNodeSlot min = SageFactory.CreateNode(graph, SageNodeType.FloatMin).Slots[0];
		ISageNodeSlot max = SageFactory.CreateNode(graph, SageNodeType.FloatMax).Slots[0];
		// Both nodes take a as input 0 and b as input 1.
		foreach (ISageNodeSlot slot in new[] { min, max })
		{
			SageFactory.CreateNodeLink(SageNodeLinkType.Base, slot.Inputs[0], a);
			SageFactory.CreateNodeLink(SageNodeLinkType.Base, slot.Inputs[1], b);
		}
		// Values below 0 and above 1 pass through unchanged: max of -2 and -1 is -1, min of 3 and
		// 2 is 2.
		a.Value = -2f;
		b.Value = -1f;
		Assert.Equal(-1f, max.Outputs[0].Value);
		a.Value = 3f;
		b.Value = 2f;
		Assert.Equal(2f, min.Outputs[0].Value);

		// Two blend entries that meet at 0.5 share the weight there.
		ISageNode blend = SageFactory.CreateNode(graph, SageNodeType.FloatBlend);
		((SageFloatBlendEntryNodeSlot)blend.Slots[1]).Max = 0.5f;
		((SageFloatBlendEntryNodeSlot)blend.Slots[2]).Min = 0.5f;
		// Slot 0 carries the blend's input; slots 1 and 2 are its entries, each with its own
		// output.
		SageFactory.CreateNodeLink(SageNodeLinkType.Base, blend.Slots[0].Inputs[0], a);
		a.Value = 0.5f;
		Assert.Equal(0.5f, blend.Slots[1].Outputs[0].Value);
		Assert.Equal(0.5f, blend.Slots[2].Outputs[0].Value);
	}

	[Fact]
	public void BlendGraphClipsReportTheirTimes()
	{
		// Long and Short, 2 and 0.6 seconds, are added to a bare soldier, and the library drives
		// its Animation through AnimTarget.
		Play("new Soldier", "clip Soldier Long 2", "clip Soldier Short 0.6");
		ISageLibrary library = SageFactory.CreateLibrary();
		library.AnimTarget = Find("Soldier").animation;
		ISageBlendGraph graph = (ISageBlendGraph)SageFactory.CreateGraph(library, SageGraphType.Blend);
		foreach (string clip in new[] { "Long", "Short" })
		{
			((SageAnimationClipNodeSlot)SageFactory.CreateNode(graph, SageNodeType.AnimationClip).Slots[0]).Name = clip;
		}
		library.AnimTarget["Long"].time = 0.1f;
		library.AnimTarget["Short"].time = 0.5f;
		// With Long at 0.1 and Short at 0.5, the graph reports 0.5, Short's time.
		Assert.Equal(0.5f, graph.CurrentTime);

		// A clip slot can be named before it is in a graph.
		Assert.Equal("Long", new SageAnimationClipNodeSlot { Name = "Long" }.Name);
	}

	[Fact]
	public void RangesAndDefaultsAreKeptAsGiven()
	{
		// Loaded ranges above the starting 0 to 1 keep their Min.
		ISageLibrary library = SageFactory.CreateLibrary();
		SageFloatVariable height = (SageFloatVariable)SageFactory.CreateVariable(library, SageVariableType.Float);
		height.Max = 10f;
		height.Min = 5f;
		height.DefaultValue = 8f;
		ISageGraph graph = SageFactory.CreateGraph(library, SageGraphType.Blend);
		SageFloatBlendEntryNodeSlot entry = (SageFloatBlendEntryNodeSlot)SageFactory.CreateNode(graph, SageNodeType.FloatBlend).Slots[1];
		entry.Max = 10f;
		entry.Min = 5f;
		ISageLibrary copy = SageFactory.CreateLibrary(library.WriteToConfig());
		SageFloatVariable copied = (SageFloatVariable)copy.FindVariable("default");
		Assert.Equal(new[] { 5f, 10f, 8f }, new[] { copied.Min, copied.Max, copied.DefaultValue });
		Assert.Equal(5f, ((SageFloatBlendEntryNodeSlot)copy.FindBlendGraph(graph.Guid).Nodes[0].Slots[1]).Min);

		// A new default equal to the current value is taken.
		height.Value = 6f;
		height.DefaultValue = 6f;
		Assert.Equal(6f, height.DefaultValue);
	}

	[Fact]
	public void ControllerWithoutLibraryLogsAndFails()
	{
		// A soldier with a SageController but no library asset.
		Play("new Soldier", "add Soldier SageController", "frames 1");
		SageController sage = Find("Soldier").GetComponent<SageController>();

		// Each call fails and the getters return neutral values: 0 for a float, 1 for global
		// speed, "" for a state; SetFloat and Trigger each log a message naming the missing
		// library.
		Assert.False(sage.SetFloat("Speed", 1f));
		Assert.Equal(0f, sage.GetFloat("Speed"));
		Assert.Equal(1f, sage.GetGlobalSpeed());
		Assert.False(sage.StartStateMachine("Main"));
		Assert.Equal("", sage.GetStateMachineCurrentState("Main"));
		Assert.False(sage.TransistionToState("Main", "Idle"));
		Assert.False(sage.SuspendAndPlayAnimation("Idle", 1f, 0f, 0f));
		Play("send Soldier Trigger StartFire");
		Assert.Contains("[Sage] Trying to call SetFloat on a Sage Controller with no library!", Output);
		Assert.Contains("[Sage] Trigger called on a Sage Controller with no library!", Output);
	}
}
