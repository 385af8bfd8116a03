// Stand-in for the FingerGestures touch-gesture plug-in: the static gesture events the game
// listens to. There is no touch screen here; the host raises the events by name (Raise), as the
// plug-in does when it recognises a gesture.
using System;
using System.Reflection;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection
	{
		Right,
		Left,
		Up,
		Down,
	}

	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);
	public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
	public delegate void DragEndEventHandler(Vector2 fingerPos);
	public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
	public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);
	public delegate void RotationBeginEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
	public delegate void RotationMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float rotationAngleDelta);
	public delegate void RotationEndEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float totalRotation);
	public delegate void FingerSwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity, Vector2 move);

	// Raised through their backing fields by Raise below, which the compiler cannot see.
#pragma warning disable 0067
	public static event FingerDownEventHandler OnFingerDown;
	public static event DragBeginEventHandler OnDragBegin;
	public static event DragMoveEventHandler OnDragMove;
	public static event DragEndEventHandler OnDragEnd;
	public static event PinchEventHandler OnPinchBegin;
	public static event PinchMoveEventHandler OnPinchMove;
	public static event PinchEventHandler OnPinchEnd;
	public static event RotationBeginEventHandler OnRotationBegin;
	public static event RotationMoveEventHandler OnRotationMove;
	public static event RotationEndEventHandler OnRotationEnd;
#pragma warning restore 0067

	// Raises the event of that name with the arguments, converted to the handler's parameter types
	// where they are numbers or text (an int for a float, "Left" for a SwipeDirection).
	// Returns false if there is no such event.
	internal static bool Raise(string eventName, params object[] args)
	{
		FieldInfo field = typeof(FingerGestures).GetField(eventName, BindingFlags.Static | BindingFlags.NonPublic);
		if (field == null || !typeof(Delegate).IsAssignableFrom(field.FieldType)) return false;
		ParameterInfo[] parameters = field.FieldType.GetMethod("Invoke").GetParameters();
		if (args == null) args = new object[0];
		if (args.Length != parameters.Length)
		{
			throw new ArgumentException(eventName + " takes " + parameters.Length + " arguments, not " + args.Length);
		}
		object[] converted = new object[args.Length];
		for (int i = 0; i < args.Length; i++) converted[i] = Convert(args[i], parameters[i].ParameterType);
		Delegate handlers = (Delegate)field.GetValue(null);
		if (handlers == null) return true;
		try
		{
			handlers.DynamicInvoke(converted);
		}
		catch (TargetInvocationException e)
		{
			// A handler's exception is the script's, logged as the engine logs it.
			Debug.LogScriptException(e.InnerException);
		}
		return true;
	}

	private static object Convert(object value, Type type)
	{
		if (value == null || type.IsInstanceOfType(value)) return value;
		if (type.IsEnum) return Enum.Parse(type, value.ToString(), true);
		if (type.IsPrimitive) return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		return value;
	}
}
