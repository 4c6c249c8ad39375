// A small replacement for an outside script the project used: a colour as hue, saturation, brightness and alpha (all 0 to 1).
using UnityEngine;

public struct HSBColor {
	public float h, s, b, a;

	public HSBColor(float h, float s, float b, float a) {
		this.h = h; this.s = s; this.b = b; this.a = a;
	}

	public static HSBColor FromColor(Color c) {
		float max = Mathf.Max(c.r, c.g, c.b), min = Mathf.Min(c.r, c.g, c.b), d = max - min, h = 0;
		if (d > 0) {
			if (max == c.r) h = (c.g - c.b) / d;
			else if (max == c.g) h = 2 + (c.b - c.r) / d;
			else h = 4 + (c.r - c.g) / d;
			h = Mathf.Repeat(h / 6, 1);
		}
		return new HSBColor(h, max > 0 ? d / max : 0, max, c.a);
	}

	public Color ToColor() {
		float h6 = Mathf.Repeat(h, 1) * 6, f = h6 - Mathf.Floor(h6);
		float p = b * (1 - s), q = b * (1 - s * f), t = b * (1 - s * (1 - f));
		switch ((int)h6) {
			case 0: return new Color(b, t, p, a);
			case 1: return new Color(q, b, p, a);
			case 2: return new Color(p, b, t, a);
			case 3: return new Color(p, q, b, a);
			case 4: return new Color(t, p, b, a);
			default: return new Color(b, p, q, a);
		}
	}

	// hue goes the short way round; a grey or black end takes the other end's hue
	public static HSBColor Lerp(HSBColor x, HSBColor y, float t) {
		t = Mathf.Clamp01(t);
		float h;
		if (x.b == 0 || x.s == 0) h = y.h;
		else if (y.b == 0 || y.s == 0) h = x.h;
		else {
			float d = Mathf.Repeat(y.h - x.h + 0.5f, 1) - 0.5f;
			h = Mathf.Repeat(x.h + d * t, 1);
		}
		return new HSBColor(h, Mathf.Lerp(x.s, y.s, t), Mathf.Lerp(x.b, y.b, t), Mathf.Lerp(x.a, y.a, t));
	}
}
