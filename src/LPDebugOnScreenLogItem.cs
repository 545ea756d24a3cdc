/*
 * Holds one on-screen log line that expires at creation time plus its lifetime, and wraps its text
 * in a rich-text color tag.
 */
using UnityEngine;

internal class LPDebugOnScreenLogItem {
	public string logString;
	public float expireTime;
	public Color color;

	public LPDebugOnScreenLogItem(string logStringIn, float timeAlive, Color colorIn) {
		logString = logStringIn;
		expireTime = Time.time + timeAlive;
		color = colorIn;
	}

	public string LogStringWithFormatting() {
		string retStr = "<color=\"#" + HexStringForColor(color) + "\">";
		retStr += logString;
		retStr += "</color>";
		return retStr;
	}

	private string HexStringForColor(Color c) {
		int r = (int)(c.r * 255);
		int g = (int)(c.g * 255);
		int b = (int)(c.b * 255);
		// Each channel is truncated to 0–255 and padded to two hex digits, so Color(1, 0.5, 0.04)
		// gives FF, 7F, 0A, i.e. "FF7F0A".
		string hexVal = (r < 16 ? "0" : string.Empty) + r.ToString("X") + (g < 16 ? "0" : string.Empty) + g.ToString("X") + (b < 16 ? "0" : string.Empty) + b.ToString("X");
		return hexVal;
	}

}
