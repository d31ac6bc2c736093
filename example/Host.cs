/*
 * Turns typed commands into engine frames: wait and hold play frames with the mouse up or down,
 * tap plays a touch-begin frame and then a touch-end frame on an object, back plays one frame with
 * Escape, and show lists what lies in view. Start resets the engine and asks for the menu, and
 * Engine.Frame builds a requested level at the end of a frame. Screen points are one unit a pixel,
 * with the camera at 640,360.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// The engine's part that a player's hands and the screen play: frames, held mouse, touches on an
/// object, the Back key and what the camera sees.
/// </summary>
public static class Host
{
	public static void Start()
	{
		Engine.Reset();
		Scenes.Register();
		Application.LoadLevel(Scenes.MENU);
		Engine.Frame();
	}

	public static void Run(string line)
	{
		// The count of 2 keeps the rest of the line as one argument, so "tap Main Camera" looks
		// for "Main Camera".
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		string argument = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0]) {
		case "wait":
			Wait(int.Parse(argument));
			break;
		case "hold":
			Hold(int.Parse(argument));
			break;
		case "tap":
			if (!Tap(argument)) {
				Console.WriteLine("no " + argument + " on screen");
			}
			break;
		case "back":
			Back();
			break;
		case "show":
			Console.Write(Show());
			break;
		default:
			Console.WriteLine("unknown command: " + words[0] + " (wait N, hold N, tap NAME, back, show)");
			break;
		}
	}

	public static void Wait(int frames)
	{
		Frames(frames, false);
	}

	public static void Hold(int frames)
	{
		Frames(frames, true);
	}

	static void Frames(int frames, bool mouseHeld)
	{
		// Once the game quits the loop stops, so the rest of a long wait is not played.
		for (int i = 0; i < frames && !Engine.HasQuit; i++) {
			Engine.Frame(mouseHeld: mouseHeld);
		}
	}

	/// <summary>A touch begins, then ends, on the newest object of that name on screen.</summary>
	public static bool Tap(string name)
	{
		GameObject target = Find(name);
		if (target == null) {
			return false;
		}
		Vector3 cam = Camera.main.transform.position;
		Vector3 world = target.transform.position;
		// For a camera at (100, 0) and an object at (150, 20), the touch lands at (690, 380).
		Vector2 screen = new Vector2(world.x - cam.x + 640, world.y - cam.y + 360);
		// Subtracting the centre again gives the offset from the camera. An object more than half
		// a screen away gives false and plays no frame.
		if (!OnScreen(screen.x - 640, screen.y - 360)) {
			return false;
		}
		// The touch begins on one frame and ends on the next, always as finger 0 at the same
		// point.
		Engine.Frame(new Touch[] { new Touch(0, screen, TouchPhase.Began) });
		Engine.Frame(new Touch[] { new Touch(0, screen, TouchPhase.Ended) });
		return true;
	}

	public static void Back()
	{
		Engine.Frame(key: KeyCode.Escape);
	}

	public static GameObject Find(string name)
	{
		GameObject found = null;
		foreach (GameObject go in Engine.LiveObjects) {
			// The loop has no break, so the last match in creation order wins. A copy whose name
			// ends in "(Clone)" also matches.
			if (go.name == name || go.name == name + "(Clone)") {
				found = go;
			}
		}
		return found;
	}

	static bool OnScreen(float fromCameraX, float fromCameraY)
	{
		// The edges count as on screen: an offset of exactly 640 or 360 passes.
		return Math.Abs(fromCameraX) <= 640 && Math.Abs(fromCameraY) <= 360;
	}

	/// <summary>Every live object inside the camera's view: name, x, y, sprite or clip, text.</summary>
	public static string Show()
	{
		Vector3 cam = Camera.main.transform.position;
		StringBuilder screen = new StringBuilder();
		foreach (GameObject go in Engine.LiveObjects) {
			Vector3 pos = go.transform.position;
			if (!OnScreen(pos.x - cam.x, pos.y - cam.y)) {
				continue;
			}
			screen.Append(go.name).Append(' ').Append(Math.Round(pos.x)).Append(' ').Append(Math.Round(pos.y));
			tk2dSpriteAnimator animator = go.GetComponent<tk2dSpriteAnimator>();
			tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			// A playing clip is listed in place of the sprite. A stopped animator falls back to
			// the sprite name.
			if (animator != null && animator.IsPlaying(animator.CurrentClip)) {
				screen.Append(" clip:").Append(animator.CurrentClip.name);
			} else if (sprite != null) {
				screen.Append(" sprite:").Append(sprite.CurrentSpriteName);
			}
			if (text != null) {
				// Newlines become spaces so each object stays on one output line.
				screen.Append(" \"").Append(text.text.Replace("\n", " ")).Append('"');
			}
			screen.AppendLine();
		}
		return screen.ToString();
	}
}
