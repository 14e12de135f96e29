// Stand-in for the touch gesture plug-in: long taps and swipes, raised by the host.
using System;
using UnityEngine;

public class Tap {}

public class SwipeInfo {
	public Vector2 direction;
}

public static class Gesture {
	public static Action<Tap> onLongTapE;
	public static Action<SwipeInfo> onSwipeE;

	public static void LongTap () { if (onLongTapE != null) onLongTapE (new Tap ()); }
	public static void Swipe (Vector2 direction) { if (onSwipeE != null) onSwipeE (new SwipeInfo { direction = direction }); }
}
