// Stand-in for the tk2d (2D Toolkit) sprite library: sprite collections, sprites, clipped sprites,
// sprite animations and text meshes. Nothing is drawn; each part keeps the state a renderer would
// show (sprite name, colour, clip, text).
using System.Collections.Generic;
using UnityEngine;

/// <summary>A name not yet in the collection is added as a blank sprite with the next id.</summary>
public class tk2dSpriteCollectionData {
	private readonly List<string> spriteNames = new List<string>();

	public int GetSpriteIdByName(string name) {
		int id = spriteNames.IndexOf(name);
		if (id < 0) {
			spriteNames.Add(name);
			id = spriteNames.Count - 1;
		}
		return id;
	}

	/// <summary>Null for an unknown id.</summary>
	public string GetSpriteName(int id) {
		return id >= 0 && id < spriteNames.Count ? spriteNames[id] : null;
	}
}

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;

	public tk2dSpriteCollectionData Collection { get; set; } = new tk2dSpriteCollectionData();

	/// <summary>Null before any SetSprite.</summary>
	public string CurrentSpriteName { get; private set; }

	public void SetSprite(int spriteId) {
		CurrentSpriteName = Collection.GetSpriteName(spriteId);
	}

	public void SetSprite(string spriteName) {
		SetSprite(Collection.GetSpriteIdByName(spriteName));
	}
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dClippedSprite : tk2dBaseSprite {
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dSpriteAnimationClip {
	public string name;

	public tk2dSpriteAnimationClip(string name) {
		this.name = name;
	}
}

public class tk2dSpriteAnimation {
	public tk2dSpriteAnimationClip[] clips;
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public tk2dSpriteAnimation Library;

	private bool playing;

	/// <summary>The last clip played, kept after Stop; null before any.</summary>
	public tk2dSpriteAnimationClip CurrentClip { get; private set; }

	/// <summary>Null when the library has no clip of that name.</summary>
	public tk2dSpriteAnimationClip GetClipByName(string name) {
		if (Library != null && Library.clips != null) {
			foreach (tk2dSpriteAnimationClip clip in Library.clips) {
				if (clip != null && clip.name == name) {
					return clip;
				}
			}
		}
		return null;
	}

	public void Play(tk2dSpriteAnimationClip clip) {
		CurrentClip = clip;
		playing = true;
	}

	public void Stop() {
		playing = false;
	}

	public bool IsPlaying(tk2dSpriteAnimationClip clip) {
		return clip != null && playing && clip == CurrentClip;
	}
}

public class tk2dTextMesh : MonoBehaviour {
	public string text;
}
