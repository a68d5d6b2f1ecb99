// Stand-in for the 2D Toolkit (tk2d) Unity asset: sprites, animators and text meshes as plain components holding their values.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public class tk2dSprite : MonoBehaviour
{
	public string spriteName;

	public void SetSprite(string name)
	{
		spriteName = name;
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public bool Playing = true;

	public void Stop()
	{
		Playing = false;
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
	public Color color = Color.white;
}
