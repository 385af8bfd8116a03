/*
 * Unit tests that build a soldier with the given controller and input handler types, run scripted
 * input steps through Play, then check the main and arms state machines, animation weights, the
 * soldier's position and the text written to Output. The Soldier helper returns the controller,
 * which is cast back so its state queries can be called.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The soldier: SoldierInputHandlerCSharp driving SoldierSL_GameController on the SoldierSL library.
public class SoldierTests : Scene
{
	// Records the state hooks it is called with.
	public class HookedSoldier : SoldierSL_GameController
	{
		/// <summary>
		/// Entries are appended in call order, so tests can check the first and last hooks by
		/// index.
		/// </summary>
		public readonly List<string> Heard = new List<string>();

		protected override void On_MainSM_MoveState_Entered() { Heard.Add("Move entered"); }
		protected override void On_MainSM_MoveState_Updated(float deltaTime) { Heard.Add("Move updated"); }
		protected override void On_MainSM_MoveState_Exited() { Heard.Add("Move exited"); }
		protected override void On_ArmsSM_FireState_Entered() { Heard.Add("Arms Fire entered"); }
	}

	[Fact]
	public void StickMovesTheSoldierFromIdleToMoveAndBack()
	{
		SoldierSL_GameController soldier = (SoldierSL_GameController)Soldier(typeof(SoldierSL_GameController), typeof(SoldierInputHandlerCSharp));
		Play("axis Horizontal 1", "frames 15");

		// Stick right gives 90 degrees; in the GUI test, stick down gives 180.
		Assert.Equal(90f, soldier.Direction, 1);
		Assert.Equal(1f, soldier.Speed, 3);
		Assert.Equal("Move", soldier.Get_MainSM_CurrentState());
		Assert.Equal(1f, Weight("RunRight"), 3);
		// Idle weight may sit on either idle clip, so the two are summed.
		Assert.Equal(0f, Weight("Idle") + Weight("IdleLook"), 3);
		Assert.True(Find("Soldier").transform.position.x > 0.1f); // stick right runs right

		Play("axis Horizontal 0", "frames 15");
		Assert.Equal("Idle", soldier.Get_MainSM_CurrentState());
		Assert.Equal(0f, Weight("RunRight"), 3);
		Assert.Equal(1f, Weight("Idle") + Weight("IdleLook"), 3);
	}

	[Fact]
	public void Fire1JumpsOnlyWhileRunning()
	{
		SoldierSL_GameController soldier = (SoldierSL_GameController)Soldier(typeof(SoldierSL_GameController), typeof(SoldierInputHandlerCSharp));
		// Fire1 alone, from Idle, must not leave Idle.
		Play("button Fire1", "frames 2");
		Assert.Equal("Idle", soldier.Get_MainSM_CurrentState());

		// Vertical is held for five steps first so the soldier is running when Fire1 arrives.
		Play("axis Vertical 1", "frames 5", "button Fire1", "frames 2");
		Assert.Equal("Jump", soldier.Get_MainSM_CurrentState());
		Assert.True(Weight("Jump") > 0f);
	}

	[Fact]
	public void Fire2FiresAndFire3HoldsTheArmsMachine()
	{
		SoldierSL_GameController soldier = (SoldierSL_GameController)Soldier(typeof(SoldierSL_GameController), typeof(SoldierInputHandlerCSharp));
		Play("button Fire2", "frames 2");
		Assert.Equal("Fire", soldier.Get_MainSM_CurrentState());

		Play("button Fire3 10", "frames 5");
		Assert.True(soldier.Is_ArmsSM_Active());
		Assert.Equal("Fire", soldier.Get_ArmsSM_CurrentState());
		Assert.True(Weight("ArmsFire") > 0f);
		// The extra steps let the arms machine finish, after which its clip must also be disabled.
		Play("frames 15");
		Assert.False(soldier.Is_ArmsSM_Active());
		Assert.False(Find("Soldier").animation["ArmsFire"].enabled);
	}

	[Fact]
	public void StateHooksReachTheSubclass()
	{
		HookedSoldier soldier = (HookedSoldier)Soldier(typeof(HookedSoldier), typeof(SoldierInputHandlerCSharp));
		Play("axis Vertical 1", "frames 4", "axis Vertical 0", "frames 4");
		// Called after the scripted input, so its Fire entry must land last in Heard.
		soldier.Start_ArmsSM(0f);

		Assert.Equal("Move entered", soldier.Heard[0]);
		Assert.Contains("Move updated", soldier.Heard);
		Assert.Contains("Move exited", soldier.Heard);
		Assert.Equal("Arms Fire entered", soldier.Heard[soldier.Heard.Count - 1]);
	}

	[Fact]
	public void ControllerCallsFromThePlayer()
	{
		Soldier(typeof(SoldierSL_GameController), typeof(SoldierInputHandlerCSharp));
		Play("get Soldier SoldierSL_GameController.Force_MainSM_ReloadState 0",
			"get Soldier SoldierSL_GameController.Get_MainSM_CurrentState",
			"get Soldier SoldierSL_GameController.Transition_MainSM_IdleState",
			"frames 30",
			"get Soldier SoldierSL_GameController.Get_MainSM_CurrentState",
			"get Soldier SoldierSL_GameController.Is_ArmsSM_Active");

		// Trim drops the trailing newline so Split yields exactly one line per get command, in
		// order.
		Assert.Equal(new[] { "ok", "Reload", "ok", "Idle", "false" }, Output.Trim().Split('\n'));
	}

	[Fact]
	public void GuiShowsTheInput()
	{
		Soldier(typeof(SoldierSL_GameController), typeof(SoldierInputHandlerCSharp));
		Play("axis Vertical -1", "button Fire2 2", "frames 1", "gui");

		Assert.Contains("\tAxis (Xbox Left Stick) = (0.0, -1.0)", Output);
		Assert.Contains("\t\tDirection = 180", Output);
		Assert.Contains("\t\tSpeed = 1", Output);
		Assert.Contains("\tSingle Fire (Xbox B Button, Must be Idle) = True", Output);
		Assert.Contains("\tAuto Fire (Xbox X Button) = False", Output);
		// The z coordinate is left unchecked.
		Assert.Contains("\tPosition = (0.0, 0.0, ", Output);
	}
}
