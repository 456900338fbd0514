// Stand-in for 2D Toolkit: the text, sprite, animation and button components that the game uses.
// Nothing is drawn; the host reads the texts and gives the taps.
using System;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text;

	public void Commit () {
	}
}

public class tk2dSprite : MonoBehaviour {
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public void Play () {
		Debug.Log ("animation: " + gameObject.name);
	}
}

public class tk2dUIItem : MonoBehaviour {
	public event Action OnClick;

	// The host's tap: nothing happens when the item's object is inactive or the item is disabled.
	public void Click () {
		if (gameObject.activeInHierarchy && enabled && OnClick != null) {
			OnClick ();
		}
	}
}
