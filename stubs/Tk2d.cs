// Stand-in for 2D Toolkit: text meshes, sprites and buttons as plain components. Commit and
// SetSprite print what the screen would now show.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale { get; set; } = new Vector3 (1, 1, 1);
	public void Commit () { Engine.Log (name + ": " + text); }
}

public class tk2dSprite : MonoBehaviour {
	public string spriteName;
	public Color color = Color.white;
	public Vector3 scale { get; set; } = new Vector3 (1, 1, 1);
	public void SetSprite (string newSprite) {
		spriteName = newSprite;
		Engine.Log (name + ": sprite " + newSprite);
	}
}

public class tk2dSlicedSprite : MonoBehaviour {
	public Vector2 dimensions;
	public Vector3 scale { get; set; } = new Vector3 (1, 1, 1);
}

public class tk2dButton : MonoBehaviour {
	public string messageName;
}
