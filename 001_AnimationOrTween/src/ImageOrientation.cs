/// <summary>
/// Lists eight image orientations, four turns plus mirrored forms, numbered 0 to 7.
/// </summary>
public enum ImageOrientation {
	UIImageOrientationUp = 0,
	UIImageOrientationDown = 1,
	UIImageOrientationLeft = 2,
	UIImageOrientationRight = 3,
	UIImageOrientationUpMirrored = 4,
	UIImageOrientationDownMirrored = 5,
	UIImageOrientationLeftMirrored = 6,
	UIImageOrientationRightMirrored = 7
}
