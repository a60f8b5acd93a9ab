// Stand-in for the UI kit's UIAtlas and UISpriteData (not the real kit): a texture and named pixel rectangles on it.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
	public int borderLeft, borderRight, borderTop, borderBottom;
}

public class UIAtlas : MonoBehaviour
{
	public Texture texture;
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	/// <summary>The sprite of that name, null when there is none.</summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name) || spriteList == null) return null;
		for (int i = 0; i < spriteList.Count; i++)
			if (spriteList[i] != null && spriteList[i].name == name) return spriteList[i];
		return null;
	}
}
