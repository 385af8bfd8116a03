using UnityEngine;

/// <summary>
/// The game's controller for the soldier: attached in place of the base controller, which picks
/// the "SoldierSL" library on Reset. Override the On_*State_Entered/Updated/Exited hooks here to
/// react to the state machines.
/// </summary>
[AddComponentMenu("Sage/Game/SoldierSL_GameController")]
public class SoldierSL_GameController : SoldierSL_BaseController
{
}
