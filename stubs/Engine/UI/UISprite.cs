// Stand-in for the UI kit's UISprite (not the real kit): a sprite of a UIAtlas, filled as one quad.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	/// <summary>The atlas entry for spriteName, looked up when first needed.</summary>
	protected UISpriteData mSprite;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { if (mAtlas != value) { mAtlas = value; mSprite = null; MarkAsChanged(); } }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { if (mSpriteName != value) { mSpriteName = value; mSprite = null; MarkAsChanged(); } }
	}

	public Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } }

	public override Vector4 border
	{
		get
		{
			UISpriteData sp = GetAtlasSprite();
			if (sp == null) return base.border;
			return new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
		}
	}

	public UISpriteData GetAtlasSprite()
	{
		if (mSprite == null && mAtlas != null && !string.IsNullOrEmpty(mSpriteName)) mSprite = mAtlas.GetSprite(mSpriteName);
		return mSprite;
	}

	/// <summary>Texture coordinates of a sprite's corners: bottom-left, top-left, top-right, bottom-right.</summary>
	public void GetUVS(string spriteName, ref Vector3 uv0, ref Vector3 uv1, ref Vector3 uv2, ref Vector3 uv3)
	{
		Texture tex = mainTexture;
		UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(spriteName) : null;
		if (tex == null || sp == null) return;
		Rect r = NGUIMath.ConvertToTexCoords(new Rect(sp.x, sp.y, sp.width, sp.height), tex.width, tex.height);
		uv0 = new Vector3(r.xMin, r.yMin, 0f);
		uv1 = new Vector3(r.xMin, r.yMax, 0f);
		uv2 = new Vector3(r.xMax, r.yMax, 0f);
		uv3 = new Vector3(r.xMax, r.yMin, 0f);
	}

	/// <summary>Sizes the widget to its sprite's pixels.</summary>
	public override void MakePixelPerfect()
	{
		UISpriteData sp = GetAtlasSprite();
		if (sp == null) return;
		width = Mathf.RoundToInt(sp.width * pixelSize);
		height = Mathf.RoundToInt(sp.height * pixelSize);
	}

	/// <summary>One quad over drawingDimensions with the sprite's texture coordinates.</summary>
	public override void OnFill(List<Vector3> verts, List<Vector2> uvs, List<Color> cols)
	{
		if (mainTexture == null || GetAtlasSprite() == null) return;
		Vector3 uv0 = new Vector3(), uv1 = new Vector3(), uv2 = new Vector3(), uv3 = new Vector3();
		GetUVS(mSpriteName, ref uv0, ref uv1, ref uv2, ref uv3);
		Vector4 d = drawingDimensions;
		Color c = drawingColor;
		int offset = verts.Count;
		verts.Add(new Vector3(d.x, d.y, 0f));
		verts.Add(new Vector3(d.x, d.w, 0f));
		verts.Add(new Vector3(d.z, d.w, 0f));
		verts.Add(new Vector3(d.z, d.y, 0f));
		uvs.Add(new Vector2(uv0.x, uv0.y));
		uvs.Add(new Vector2(uv1.x, uv1.y));
		uvs.Add(new Vector2(uv2.x, uv2.y));
		uvs.Add(new Vector2(uv3.x, uv3.y));
		for (int i = 0; i < 4; i++) cols.Add(c);
		if (onPostFill != null) onPostFill(this, offset, verts, uvs, cols);
	}
}
