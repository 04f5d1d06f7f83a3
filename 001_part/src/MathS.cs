using UnityEngine;

// Small math helpers

public class MathS {
	
	// Eases t (clamped to 0-1) in and out between from and to.
	public static float SmoothStep (float from, float to, float t) {
		t = Mathf.Clamp(t, 0, 1);
		t = t*t * (3.0f - 2.0f*t);
		return from + (to - from) * t;
	}
	
	// Maps value from the range from2-to2 onto the range from-to, clamped at the ends.
	public static float SuperLerp (float from, float to, float from2, float to2, float value) {
		if (value <= from2) return from;
		if (value >= to2) return to;
		return from + (to - from) * ((value - from2) / (to2 - from2));
	}
	
	// Blends two colours, t clamped to 0-1, so a fade past 1 stays at the end colour.
	public static Color ColorLerp (Color from, Color to, float t) {
		t = Mathf.Clamp(t, 0, 1);
		return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
	}
}
