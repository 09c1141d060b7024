// The player's side of the start: one command a line, taken between frames; the frames run only
// as the commands say. Logs, sounds, analytics events and scene loads print as they happen.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Run splits each line into words and dispatches on the first one. Click, Type and Rate report
/// problems as returned strings, which Run prints through Say. Click and Type share Find, which
/// matches UI objects by the tail of their hierarchy path.
/// </summary>
public static class Host
{
	/// <summary>
	/// Program prints this at the start, and Run prints it again after any unknown command.
	/// </summary>
	public const string Commands = @"commands:
  wait S            run S seconds of frames
  click NAME        click the active button whose path ends with NAME, or flip such a toggle
  type NAME TEXT    set that input field's text
  key KEY [S]       press a key (Space is also Jump, Escape, L, P...), hold it S seconds, release it
  touch [S]         touch the game (not the UI), held S seconds
  mouse             click the left mouse button on the game
  net on|off        the device's network
  screen            print the active UI
  prefs             print PlayerPrefs
  rate I V          set stage piece I's rate to V, as the Inspector's slider does, and print the rates
  quit";

	static float Seconds(string[] words, int index)
	{
		// Parses with the invariant culture, so "0.5" reads the same everywhere. With no such
		// word, the span is Engine.frameStep, one frame.
		return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : Engine.frameStep;
	}

	/// <summary>Runs one command; false when the program ends.</summary>
	public static bool Run(string line)
	{
		// RemoveEmptyEntries makes several spaces between words count as one separator.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Keeps the inner spacing of everything after the command word. For "click Panel
		// Login/btnStart", rest is "Panel Login/btnStart", a path that itself contains a space.
		string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
		// A blank or all-space line gives no words and falls to the empty case, which runs
		// nothing.
		switch (words.Length == 0 ? "" : words[0])
		{
			case "":
				break;
			case "quit":
				return false;
			case "wait":
				Engine.Run(Seconds(words, 1));
				break;
			case "click":
				Say(Click(rest));
				break;
			case "type":
				// The text is rest with the field name cut off its front, so "type
				// inputPhoneNumber 12 34" sets "12 34".
				Say(Type(words.Length > 1 ? words[1] : "", words.Length > 2 ? rest.Substring(words[1].Length).Trim() : ""));
				break;
			case "key":
				KeyCode key;
				// Matching ignores case, so "key space" finds KeyCode.Space. An unknown name
				// prints a message and runs no frames.
				if (words.Length < 2 || !Enum.TryParse(words[1], true, out key)) { Say("no key " + rest); break; }
				Input.Press(key);
				// Math.Max holds the key for at least one frame even when S is zero or negative,
				// so press and release never fall in the same frame.
				Engine.Run(Math.Max(Seconds(words, 2), Engine.frameStep));
				Input.Release(key);
				// One more frame after the release lets scripts see the key come up before the
				// next command runs.
				Engine.Frame();
				break;
			case "touch":
				Input.BeginTouch();
				// Uses the same one-frame minimum as key.
				Engine.Run(Math.Max(Seconds(words, 1), Engine.frameStep));
				Input.EndTouch();
				Engine.Frame();
				break;
			case "mouse":
				Input.PressMouse();
				Engine.Frame();
				break;
			case "net":
				// Any word other than "off", or no word at all, makes the network reachable.
				Application.internetReachability = rest == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "screen":
				Console.Write(Screen());
				break;
			case "prefs":
				foreach (var p in PlayerPrefs.Entries) Console.WriteLine(p.Key + " = " + p.Value);
				break;
			case "rate":
				Say(Rate(words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : ""));
				break;
			default:
				Say("unknown command: " + line.Trim() + "\n" + Commands);
				break;
		}
		// Besides "quit", a quit requested through Application also ends the command loop.
		return !Application.quitRequested;
	}

	static void Say(string message)
	{
		// The helpers return null on success, so a success prints nothing.
		if (message != null) Console.WriteLine(message);
	}

	static string Path(Transform t)
	{
		// Builds the path from the root down, e.g. "Canvas/Panel Login/btnGuestLogin".
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	static bool EndsWith(Transform t, string name)
	{
		string[] parts = name.Split('/');
		// Walks the name's segments from last to first while climbing from t to its parents.
		// "Panel Login/btnGuestLogin" matches only an object named btnGuestLogin whose parent is
		// Panel Login. Running out of parents before segments fails the match.
		for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != parts[i]) return false;
		return true;
	}

	static T Find<T>(string name, out string error) where T : Selectable
	{
		// Disabled or non-interactable selectables are left out, so a greyed-out button is
		// reported as missing rather than clicked.
		T[] found = UnityEngine.Object.FindObjectsOfType<T>().Where(s => s.enabled && s.interactable && EndsWith(s.transform, name)).ToArray();
		// On one full path, as dialogs stacked on each other, the one made last is drawn on top.
		if (found.Select(s => Path(s.transform)).Distinct().Count() == 1) found = new[] { found.Last() };
		// No match gives "no active Button NAME". Matches on different paths list every path.
		// Exactly one match gives no error.
		error = found.Length == 0 ? "no active " + typeof(T).Name + " " + name
			: found.Length > 1 ? "more than one " + typeof(T).Name + " " + name + ": " + string.Join(", ", found.Select(s => Path(s.transform))) : null;
		return error == null ? found[0] : null;
	}

	/// <summary>Clicks a button or flips a toggle, in a frame of its own; an error message when there is none.</summary>
	public static string Click(string name)
	{
		Button button = Find<Button>(name, out string error);
		if (button != null)
		{
			// Buttons are tried before Toggles. The click runs inside a frame through
			// Engine.Frame, so listeners act during a frame.
			Engine.Frame(() => button.onClick.Invoke());
			return null;
		}
		Toggle toggle = Find<Toggle>(name, out string toggleError);
		// An ambiguous toggle name is reported first, then an ambiguous button name. Otherwise
		// both lookups found nothing, and one combined message is returned.
		if (toggle == null) return toggleError.StartsWith("more") ? toggleError : error.StartsWith("more") ? error : "no active button or toggle " + name;
		Engine.Frame(() => toggle.isOn = !toggle.isOn);
		return null;
	}

	/// <summary>Sets a stage piece's rate and runs a frame, in which StageRateController spreads the change; the rates, or an error message.</summary>
	public static string Rate(string index, string value)
	{
		StageRateController controller = UnityEngine.Object.FindObjectOfType<StageRateController>();
		// The index must parse as an integer within rateList. A scene without a
		// StageRateController gets the same message.
		if (!int.TryParse(index, out int i) || controller == null || i < 0 || i >= controller.rateList.Count) return "no stage piece " + index;
		if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float rate)) return "no rate " + value;
		controller.rateList[i].mRate = rate;
		Engine.Frame();
		// Rates print with up to two decimals, so 25 shows "25" and 33.333 shows "33.33".
		return string.Join(", ", controller.GetRateArray().Select(r => r.ToString("0.##", CultureInfo.InvariantCulture)));
	}

	public static string Type(string name, string text)
	{
		InputField field = Find<InputField>(name, out string error);
		// The text is set directly, outside any frame. The result is Find's error, which is null
		// on success.
		if (field != null) field.text = text;
		return error;
	}

	/// <summary>The active UI, one object a line, indented, with texts, input fields, toggles and fills.</summary>
	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		// Starts from each parentless UI object, such as each Canvas that Scenes builds, and
		// prints its tree depth-first.
		foreach (RectTransform root in UnityEngine.Object.FindObjectsOfType<RectTransform>().Where(t => t.parent == null))
			Print(root, 0, s);
		return s.ToString();
	}

	static void Print(Transform t, int depth, StringBuilder s)
	{
		// An inactive object is skipped together with its whole subtree.
		if (!t.gameObject.activeInHierarchy) return;
		// Indents two spaces per level of depth.
		s.Append(' ', depth * 2).Append(t.name);
		Text text = t.GetComponent<Text>();
		InputField input = t.GetComponent<InputField>();
		Toggle toggle = t.GetComponent<Toggle>();
		Button button = t.GetComponent<Button>();
		Image image = t.GetComponent<Image>();
		if (text != null) s.Append(" \"").Append(text.text).Append('"');
		if (input != null) s.Append(" [input \"").Append(input.text).Append("\"]");
		if (toggle != null) s.Append(toggle.isOn ? " [on]" : " [off]");
		// Only disabled buttons are tagged; enabled ones print with no tag.
		if (button != null && !button.enabled) s.Append(" [disabled]");
		// The fill shows only when below 1, e.g. 0.5 prints " [fill 0.50]".
		if (image != null && image.fillAmount < 1) s.Append(" [fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)).Append(']');
		s.Append('\n');
		foreach (Transform child in t) Print(child, depth + 1, s);
	}
}
