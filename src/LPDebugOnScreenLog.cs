/*
 * Keeps a static, newest-first list of coloured messages that any code can add to through the
 * AddLog overloads, and draws them in a labelled box with OnGUI. Each frame, Update drops expired
 * entries, handles history scrolling and copies printToConsole into a static flag that the static
 * overloads read. A second, capped list keeps every message so that a key combo can toggle a
 * scrollable history view in place of the live one.
 */
using System.Collections.Generic;
using UnityEngine;

public class LPDebugOnScreenLog : MonoBehaviour
{
	public int fontSize = 20;
	public int startx = 100;
	public int starty = 25;
	public float safeZonePercent;
	private int width;
	public int startAtPercentOfScreenHeight;
	public int percentOfScreenWidth;
	public bool printToConsole = true;
	private static bool shouldPrintToConsole;
	/// <summary>
	/// Live entries, newest at index 0, removed by Update once their expire time passes.
	/// </summary>
	private static List<LPDebugOnScreenLogItem> logItems = new List<LPDebugOnScreenLogItem>();
	/// <summary>
	/// History list, newest first, capped at 1000 entries and never expired; it is drawn only in
	/// prior-log viewing mode.
	/// </summary>
	private static List<LPDebugOnScreenLogItem> priorLogItems = new List<LPDebugOnScreenLogItem>();
	private bool isInPriorLogViewingMode;
	private int priorViewingModeLineOffset;

	private void Start()
	{
		// A safe-zone percentage overrides both margins, e.g. 5 on a 1920x1080 screen gives startx
		// 96 and starty 54; a set startAtPercentOfScreenHeight then overrides starty again.
		if (safeZonePercent != 0f)
		{
			startx = (int)((float)Screen.width * (safeZonePercent / 100f));
			starty = (int)((float)Screen.height * (safeZonePercent / 100f));
		}
		if (startAtPercentOfScreenHeight != 0)
		{
			starty = (int)((float)(Screen.height * startAtPercentOfScreenHeight) / 100f);
		}
		if (width == 0)
		{
			if (percentOfScreenWidth != 0)
			{
				// Margins come off both sides, e.g. 50 percent of 1920 with startx 96 gives 960 -
				// 192 = 768.
				width = (int)((float)(Screen.width * percentOfScreenWidth) / 100f) - startx * 2;
			}
			else
			{
				width = Screen.width - startx * 2;
			}
		}
	}

	private void Update()
	{
		// Expired items are gathered first and removed afterwards, because removing from logItems
		// inside its own foreach would throw.
		List<LPDebugOnScreenLogItem> expiredItems = new List<LPDebugOnScreenLogItem>();
		foreach (LPDebugOnScreenLogItem logItem in logItems)
		{
			if (Time.time > logItem.expireTime)
			{
				expiredItems.Add(logItem);
			}
		}
		foreach (LPDebugOnScreenLogItem item in expiredItems)
		{
			logItems.Remove(item);
		}
		if (LPTestingGeneralLogic.DidPressSecretDebugModeButtons2())
		{
			isInPriorLogViewingMode = !isInPriorLogViewingMode;
		}
		// Checking every third frame slows a held arrow key to one line per three frames; only the
		// lower bound of the offset is clamped.
		if (isInPriorLogViewingMode && Time.frameCount % 3 == 0)
		{
			if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.JoystickButton13))
			{
				priorViewingModeLineOffset++;
			}
			if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.JoystickButton12))
			{
				priorViewingModeLineOffset--;
				if (priorViewingModeLineOffset < 0)
				{
					priorViewingModeLineOffset = 0;
				}
			}
		}
		// Stays false until the first Update runs, so messages logged earlier are not echoed to
		// the console.
		shouldPrintToConsole = printToConsole;
	}

	private void OnGUI()
	{
		// History mode draws its box even when no entries are shown.
		if (logItems.Count == 0 && !isInPriorLogViewingMode)
		{
			return;
		}
		GUIStyle style = GUI.skin.GetStyle("Label");
		style.fontSize = fontSize;
		style.alignment = TextAnchor.UpperLeft;
		style.wordWrap = false;
		style.richText = true;
		float boxHeight = 0f;
		string text = string.Empty;
		if (!isInPriorLogViewingMode)
		{
			foreach (LPDebugOnScreenLogItem logItem in logItems)
			{
				string itemText = logItem.LogStringWithFormatting();
				text = text + " " + itemText;
				text += "\n";
				// Box height is one lineHeight per entry, which holds only because wordWrap is off
				// and AddLog strips line breaks.
				boxHeight += style.lineHeight;
			}
		}
		else
		{
			int skippedCount = 0;
			foreach (LPDebugOnScreenLogItem priorLogItem in priorLogItems)
			{
				// Skips the newest offset entries, so scrolling down reveals older history.
				if (skippedCount < priorViewingModeLineOffset)
				{
					skippedCount++;
					continue;
				}
				string itemText = priorLogItem.LogStringWithFormatting();
				text = text + " " + itemText;
				text += "\n";
				boxHeight += style.lineHeight;
			}
		}
		boxHeight += 6f;
		Rect position = new Rect(startx, starty, width, boxHeight);
		GUI.Box(position, "Log");
		GUI.Label(position, text, style);
	}

	public static void AddLog(string msg, Color color, float timeAlive = 10f)
	{
		// Newlines become spaces so each entry fills exactly one line of the box.
		string text = msg.Replace("\r", " ");
		text = text.Replace("\n", " ");
		logItems.Insert(0, new LPDebugOnScreenLogItem(text, timeAlive, color));
		priorLogItems.Insert(0, new LPDebugOnScreenLogItem(text, timeAlive, color));
		// Entries are added one at a time, so dropping index 1000 drops the oldest and keeps the
		// count at 1000.
		if (priorLogItems.Count > 1000)
		{
			priorLogItems.RemoveAt(1000);
		}
	}

	public static void AddLog(string msg)
	{
		// The colour overload does not echo to the console; only these wrappers do.
		AddLog(msg, Color.white, 10f);
		if (shouldPrintToConsole)
		{
			LPDebug.Log("[Logged On Screen]|" + msg);
		}
	}

	public static void AddLog(string msg, float timeAlive)
	{
		AddLog(msg, Color.white, timeAlive);
		if (shouldPrintToConsole)
		{
			LPDebug.Log("[Logged On Screen]|" + msg);
		}
	}

	public static void AddWarningLog(string msg)
	{
		AddWarningLog(msg, 15f);
	}

	public static void AddWarningLog(string msg, float timeAlive)
	{
		AddLog(msg, Color.yellow, timeAlive);
		if (shouldPrintToConsole)
		{
			LPDebug.Log("[Warning Logged On Screen]|" + msg);
		}
	}

	public static void AddErrorLog(string msg, float timeAlive = 20f)
	{
		AddLog(msg, Color.red, timeAlive);
		if (shouldPrintToConsole)
		{
			LPDebug.Log("[Error Logged On Screen]|" + msg);
		}
	}
}
