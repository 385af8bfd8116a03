/*
 * Parameterless enter and exit callbacks, plus an update callback receiving elapsed time.
 */
using UnityEngine;

public delegate void SageStateEnteredDelegate();
public delegate void SageStateExitedDelegate();
public delegate void SageStateUpdatedDelegate(float deltaTime);
