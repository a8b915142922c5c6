/*
 * Drives a scripted session against the game. Start wipes and recreates the data folder, writes
 * the promotion answer file beside it, registers scenes 0 and 1 and loads scene 0; it must run
 * before any Execute, because the commands look up objects those scenes build. Execute splits each
 * line into words, echoes it, resolves a target object for call, active, tap and show, and
 * dispatches. Each simulated input is set through Engine and then advanced by Engine.Frame, so a
 * press and its release land on separate frames.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Does Unity's part: sets up the device, registers the scenes, loads the loading scene, and runs one
/// command at a time (wait, key, call, active, tap, click, touch, type, ufe, show, gui). Everything the
/// game does prints through Engine.Print.
/// </summary>
public static class Host
{
	/// <summary>
	/// Starts the game on a fresh data folder. The promotion service stand-in answers with the rows in
	/// stubs/PromoService, or with the given answer.
	/// </summary>
	public static void Start(string dataPath, int width = 1280, int height = 720, string answer = null)
	{
		// Deleting first means saved preferences and files from an earlier run never carry over;
		// persistentDataPath then points the game's saves here.
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
		Screen.width = width;
		Screen.height = height;

		string service = Path.Combine(AppContext.BaseDirectory, "PromoService");
		// Without a given answer, every "{service}" in rows.json becomes the PromoService folder's
		// file URI, so rows can point at files in that folder.
		answer = answer ?? File.ReadAllText(Path.Combine(service, "rows.json")).Replace("{service}", new Uri(service).AbsoluteUri);
		// The file sits beside the data folder and is named after it: a data path ending in "data"
		// gives "data.service.json" in the parent folder.
		string answerFile = Path.Combine(dataPath, "..", Path.GetFileName(dataPath) + ".service.json");
		File.WriteAllText(answerFile, answer);
		// This has to be set before LoadScene(0), because Scenes.Loading copies ServiceUrl into
		// the promotion object while scene 0 is built.
		Scenes.ServiceUrl = new Uri(Path.GetFullPath(answerFile)).AbsoluteUri;

		Engine.RegisterScene(0, Scenes.Loading);
		Engine.RegisterScene(1, Scenes.Game);
		Engine.LoadScene(0);
	}

	public static void Execute(string line)
	{
		// Splitting on single spaces means a doubled space yields an empty word and shifts later
		// positions; "call Foo Bar x y" gives call, Foo, Bar, x, y.
		string[] word = line.Trim().Split(' ');
		// Blank lines and lines starting with # return before the echo, so they leave no output.
		if (word[0] == "" || word[0].StartsWith("#")) return;
		Engine.Print("> " + line.Trim());
		string rest = word.Length > 2 ? string.Join(" ", word, 2, word.Length - 2) : null;
		// When Find prints "no object", the null target makes the command do nothing.
		GameObject target = word[0] == "call" || word[0] == "active" || word[0] == "tap" || word[0] == "show" ? Find(word[1]) : null;
		switch (word[0])
		{
			case "wait": Engine.Run(Number(word[1])); break;
			case "key":
				// Down on one frame and up on the next, so a GetKeyUp check sees the release on
				// the second frame.
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), word[1]);
				Engine.Key(key, true);
				Engine.Frame();
				Engine.Key(key, false);
				Engine.Frame();
				break;
			// Words from the fourth on are joined into one string argument: "call X OnTap a b"
			// sends OnTap with "a b"; with no such words, the argument is null.
			case "call": target?.SendMessage(word[2], word.Length > 3 ? string.Join(" ", word, 3, word.Length - 3) : null); break;
			// Any word other than "on" deactivates the object.
			case "active": target?.SetActive(word[2] == "on"); break;
			case "tap": if (target != null) Tap(target); break;
			case "click": Press(new Vector3(Number(word[1]), Number(word[2]))); break;
			case "touch": Touches(int.Parse(word[1]), Number(word[2]), Number(word[3])); break;
			case "type":
				// Substring(5) drops "type " and keeps the rest verbatim, including spaces that
				// Split would have broken up.
				Engine.Type(line.Trim().Substring(5));
				Engine.Frame();
				break;
			case "ufe": Ufe(word); break;
			case "show": if (target != null) Show(target); break;
			case "gui": foreach (string drawn in GUI.Drawn) Engine.Print("[gui] " + drawn); break;
			default: Engine.Print("unknown command: " + word[0]); break;
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on any machine locale.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>The object whose path ends with the given one, an active one first, inactive ones too.</summary>
	public static GameObject Find(string path)
	{
		GameObject found = null;
		foreach (GameObject go in Engine.Objects)
			if (("/" + PathOf(go)).EndsWith("/" + path))
			{
				// The first active match returns at once; otherwise the first inactive match in
				// Engine.Objects order is kept.
				if (go.activeInHierarchy) return go;
				if (found == null) found = go;
			}
		if (found == null) Engine.Print("no object " + path);
		return found;
	}

	static string PathOf(GameObject go)
	{
		return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
	}

	/// <summary>Presses and releases on the object, through the nearest camera around it.</summary>
	static void Tap(GameObject target)
	{
		Camera camera = null;
		// The search starts at the parent, and each ancestor's whole subtree is searched
		// depth-first, so the closest ancestor with an active camera anywhere below it wins.
		for (Transform t = target.transform.parent; t != null && camera == null; t = t.parent) camera = CameraIn(t);
		if (camera == null) { Engine.Print("no camera sees " + target.name); return; }
		Press(camera.WorldToScreenPoint(target.transform.position));
	}

	static Camera CameraIn(Transform t)
	{
		if (t.GetComponent<Camera>() != null && t.gameObject.activeInHierarchy) return t.GetComponent<Camera>();
		Camera camera = null;
		for (int i = 0; i < t.childCount && camera == null; i++) camera = CameraIn(t.GetChild(i));
		return camera;
	}

	static void Press(Vector3 point)
	{
		Engine.Mouse(point, true);
		Engine.Frame();
		Engine.Mouse(point, false);
		Engine.Frame();
	}

	/// <summary>Fingers moving together from the screen's centre; the first one drives the mouse, as Unity simulates it.</summary>
	static void Touches(int fingers, float deltaY, float seconds)
	{
		Vector3 point = new Vector3(Screen.width / 2f, Screen.height / 2f);
		// Frames are seconds times 60, rounded: "touch 2 5 0.5" gives 30 frames, each moving the
		// point up 5 pixels with two touches of delta (0,5) and the mouse held down.
		for (int frame = (int)Math.Round(seconds * 60); frame > 0; frame--)
		{
			point.y += deltaY;
			Touch[] touches = new Touch[fingers];
			for (int i = 0; i < fingers; i++) touches[i] = new Touch { deltaPosition = new Vector2(0, deltaY) };
			Engine.Touches(touches);
			Engine.Mouse(point, true);
			Engine.Frame();
		}
		// After the loop, the touches are cleared and the mouse is released at the last point, in
		// one frame.
		Engine.Touches(new Touch[0]);
		Engine.Mouse(point, false);
		Engine.Frame();
	}

	/// <summary>Raises a UFE event as a fight would; players are 1, 2, or 0 for none.</summary>
	static void Ufe(string[] word)
	{
		CharacterInfo player1 = UFE.config.player1Character, player2 = UFE.config.player2Character;
		// A third word of "1" or "2" picks that player; anything else, or no third word, gives
		// null, and other is then player1.
		CharacterInfo player = word.Length > 2 ? (word[2] == "1" ? player1 : word[2] == "2" ? player2 : null) : null;
		CharacterInfo other = player == player1 ? player2 : player1;
		switch (word[1])
		{
			case "begin": UFE.StartGame(); break;
			case "timer": UFE.OnTimer?.Invoke(Number(word[2])); break;
			// The text starts at the fourth word: "ufe alert 1 Round One" shows "Round One" for
			// player 1.
			case "alert": UFE.OnNewAlert?.Invoke(string.Join(" ", word, 3, word.Length - 3), player); break;
			case "input":
				InputReferences[] inputs = new InputReferences[int.Parse(word[3])];
				// "ufe input 1 3" makes three inputs with icons named Button1 to Button3 and
				// passes 1 as the second argument.
				for (int i = 0; i < inputs.Length; i++) inputs[i] = new InputReferences { activeIcon = new Texture2D(8, 8) { name = "Button" + (i + 1) } };
				UFE.OnInput?.Invoke(inputs, int.Parse(word[2]));
				break;
			case "life":
				player.currentLifePoints = Number(word[3]);
				UFE.OnLifePointsChange?.Invoke(player.currentLifePoints, player);
				break;
			case "round-end": UFE.OnRoundEnds?.Invoke(player, other); break;
			case "game-end": UFE.OnGameEnds?.Invoke(player, other); break;
			default: Engine.Print("unknown ufe event: " + word[1]); break;
		}
	}

	static void Show(GameObject go)
	{
		string state = "[show] " + PathOf(go) + " active=" + go.activeInHierarchy + " position=" + go.transform.position + " scale=" + go.transform.localScale;
		TextMesh mesh = go.GetComponent<TextMesh>();
		// Newlines are escaped so each show prints on one line.
		if (mesh != null) state += " text=\"" + mesh.text.Replace("\n", "\\n") + "\" color=" + mesh.color;
		GUIText guiText = go.GetComponent<GUIText>();
		if (guiText != null) state += " text=\"" + guiText.text + "\"";
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null && renderer.sharedMaterial != null)
		{
			Texture texture = renderer.sharedMaterial.mainTexture;
			// The texture is reported by its name, or as width x height when the name is null.
			state += " texture=" + (texture == null ? "none" : texture.name ?? texture.width + "x" + texture.height) + " material=" + renderer.sharedMaterial.color;
		}
		Collider collider = go.GetComponent<Collider>();
		if (collider != null) state += " collider=" + (collider.enabled ? "on" : "off");
		Engine.Print(state);
	}
}
