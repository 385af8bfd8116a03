// Stand-in for the AR camera-capture plug-in binding (ARBinding, ARCapturePreset): there is no
// camera here, so a capture gives a blank texture of the camera's size (640x480, as the web cams)
// and the capture state (capturing, front or back, paused) is logged and kept for the host.
using UnityEngine;

public enum ARCapturePreset
{
	High,
	Photo,
}

public class ARBinding
{
	// The texture of the capture running now, or null.
	internal static Texture2D capture { get; private set; }
	internal static bool paused { get; private set; }

	// A new capture replaces the one running.
	public static Texture startCameraCapture(bool useFrontCamera, ARCapturePreset preset)
	{
		string camera = useFrontCamera ? "front" : "back";
		capture = new Texture2D(640, 480);
		capture.name = "AR " + camera + " camera";
		paused = false;
		Debug.Log("[ARBinding] capturing from the " + camera + " camera (" + preset + " preset)");
		return capture;
	}

	public static void stopCameraCapture()
	{
		Debug.Log(capture == null ? "[ARBinding] stop: no capture is running" : "[ARBinding] capture stopped");
		capture = null;
		paused = false;
	}

	public static void pauseVideoTexture()
	{
		paused = capture != null;
		Debug.Log(capture == null ? "[ARBinding] pause: no capture is running" : "[ARBinding] video texture paused");
	}

	public static void unpauseVideoTexture()
	{
		paused = false;
		Debug.Log(capture == null ? "[ARBinding] unpause: no capture is running" : "[ARBinding] video texture running again");
	}
}
