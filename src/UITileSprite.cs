/*
 * Draws atlas sprites on a grid as one NGUI widget, each cell one widget width by one widget
 * height. UITileSpriteData records a cell coordinate and a sprite name and, on each fill, works
 * out that cell's vertex and UV rectangles. UITileSprite keeps the list: Add, Remove and Clear
 * edit it, SetRect recomputes the occupied cell range and a tileRect centred on local (0,0), and
 * MarkAsChanged runs SetRect again before flagging a rebuild. OnFill draws an optional eight-piece
 * frame out to outerRect, then one quad per tile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UITileSpriteData : IDisposable
{
	public Vector2 coords;
	public string spriteName;

	Rect rectVert;
	Rect rectUV;

	private bool disposed = false;

	/// <summary>
	/// Stores only the coordinate and the sprite's name; the geometry waits for Apply.
	/// </summary>
	public void Set(Vector2 coords, UISpriteData spriteData)
	{
		this.coords = coords;
		this.spriteName = spriteData.name;
	}

	/// <summary>
	/// Places the cell relative to the grid's lowest coordinate. Example: coordsMin (0,0), rect.x
	/// -30, width 20 and coords.x 2 give x = -30 + 2 * 20 = 10, rounded to whole units.
	/// </summary>
	public void Apply(Vector2 coordsMin, Rect rect ,int width, int height, Texture tex, UISpriteData spriteData)
	{
		spriteName = spriteData.name;

		rectVert.width = width;
		rectVert.height = height;
		rectVert.x = Mathf.RoundToInt(rect.x + (coords.x - coordsMin.x) * width);
		rectVert.y = Mathf.RoundToInt(rect.y + (coords.y - coordsMin.y) * height);

		// The UV rect insets the sprite 0.75 pixel per side before scaling to the texture, so a
		// 32-pixel sprite samples 30.5 pixels starting at 0.75.
		rectUV.width = spriteData.width;
		rectUV.height = spriteData.height;
		rectUV.width -= 1.5f;
		rectUV.height -= 1.5f;
		rectUV.x = spriteData.x + 0.75f;
		rectUV.y = spriteData.y + 0.75f;
		rectUV = NGUIMath.ConvertToTexCoords(rectUV, tex.width, tex.height);
	}

	/// <summary>
	/// Corners run (xMin,yMin), (xMin,yMax), (xMax,yMax), (xMax,yMin), the same order as the UV
	/// corners below; both come from the last Apply call.
	/// </summary>
	public Vector3 Vertex0 { get { return new Vector3(rectVert.x, rectVert.y); } }
	public Vector3 Vertex1 { get { return new Vector3(rectVert.x, rectVert.yMax); } }
	public Vector3 Vertex2 { get { return new Vector3(rectVert.xMax, rectVert.yMax); } }
	public Vector3 Vertex3 { get { return new Vector3(rectVert.xMax, rectVert.y); } }

	/// <summary>
	/// Returned as Vector3 with z at zero; adding them to a Vector2 list keeps x and y.
	/// </summary>
	public Vector3 UV0 { get { return new Vector3(rectUV.x, rectUV.y); } }
	public Vector3 UV1 { get { return new Vector3(rectUV.x, rectUV.yMax); } }
	public Vector3 UV2 { get { return new Vector3(rectUV.xMax, rectUV.yMax); } }
	public Vector3 UV3 { get { return new Vector3(rectUV.xMax, rectUV.y); } }
	
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Only marks the instance disposed; repeat calls return at once, and nothing else is released.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (disposed)
		{
			return;
		}
		
		if (disposing)
		{
		}
		
		disposed = true;
	}
}

public class UITileSprite : UISprite
{
	/// <summary>
	/// Tiles in insertion order; there is at most one entry per coordinate when the list is built
	/// only through Add and FillEmpty.
	/// </summary>
	[SerializeField] public List<UITileSpriteData> tileSpriteDataList;
	[SerializeField] public Vector2 tileCount = new Vector2(1,1);
	public Vector2 coordsMin = new Vector2(0,0);
	public Vector2 coordsMax = new Vector2(0,0);

	/// <summary>
	/// Tile area in local units, rewritten by SetRect; outerRect bounds the frame drawn around it.
	/// </summary>
	[SerializeField] public Rect tileRect = new Rect(-5,-5,10,10);
	[SerializeField] public Rect outerRect = new Rect(-10,10,40,40);

	/// <summary>
	/// Scans every tile for the smallest and largest integer coordinates, then sizes tileRect to
	/// tileCount cells and centres it.
	/// </summary>
	void SetRect()
	{
		// Sentinels assume coordinates within plus or minus 100000. With an empty list the min
		// ends above the max, so tileCount is held at 0 on each axis.
		int x_min = 100000;
		int x_max = -100000;
		int y_min = 100000;
		int y_max = -100000;

		for (int i = 0; i < tileSpriteDataList.Count; i++)
		{
			UITileSpriteData tileSpriteData = tileSpriteDataList[i];
			int x = (int)tileSpriteData.coords.x;
			int y = (int)tileSpriteData.coords.y;

			x_min = Mathf.Min(x, x_min);
			x_max = Mathf.Max(x, x_max);
			y_min = Mathf.Min(y, y_min);
			y_max = Mathf.Max(y, y_max);
		}

		coordsMax.x = x_max;
		coordsMax.y = y_max;

		coordsMin.x = x_min;
		coordsMin.y = y_min;

		// Example: x running from -1 to 1 gives tileCount.x 3; with width 25, tileRect.width is 75
		// and x is RoundToInt(-37.5 + 0.5) = -37.
		tileCount.x = Mathf.Max(x_max - x_min + 1, 0);
		tileCount.y = Mathf.Max(y_max - y_min + 1, 0);

		tileRect.width = width * tileCount.x;
		tileRect.height = height * tileCount.y;
		tileRect.x = Mathf.RoundToInt(-tileRect.width/2f + 0.5f);
		tileRect.y = Mathf.RoundToInt(-tileRect.height/2f + 0.5f);
	}

	public void SetTileCount(int x, int y)
	{
		tileCount.x = x;
		tileCount.y = y;

		SetRect();

		MarkAsChanged();
	}

	public void ResetData()
	{
		SetRect();
	}


	/// <summary>
	/// Does nothing if there is no texture or the atlas lacks spriteName; otherwise replaces the
	/// sprite of the tile already at coords, the last match if there are several, or appends a new
	/// tile.
	/// </summary>
	public void Add(Vector2 coords, string spriteName)
	{
		Texture tex = mainTexture;
		if (tex == null) return;

		UISpriteData sprite = atlas.GetSprite(spriteName);

		if (sprite == null)
		{
			return;
		}

		UITileSpriteData tileSpriteData = null;
		for (int i = 0; i < tileSpriteDataList.Count; i++)
		{
			if (tileSpriteDataList[i].coords == coords)
			{
				tileSpriteData = tileSpriteDataList[i];
			}
		}

		if (tileSpriteData == null)
		{
			tileSpriteData = new UITileSpriteData();
			tileSpriteDataList.Add(tileSpriteData);
		}

		tileSpriteData.Set(coords, sprite);

		// When the widget is active the rect is recomputed twice; this first call also covers the
		// inactive case, where MarkAsChanged skips it.
		ResetData();

		MarkAsChanged();
	}

	/// <summary>
	/// Removes only the first tile at coords; if there is none, the list is unchanged, but the rect
	/// and redraw are still refreshed.
	/// </summary>
	public void Remove(Vector2 coords)
	{
		for (int i = 0; i < tileSpriteDataList.Count; i++)
		{
			if (tileSpriteDataList[i].coords == coords)
			{
				tileSpriteDataList.RemoveAt(i);

				break;
			}
		}

		ResetData();

		MarkAsChanged();
	}

	public void Clear()
	{
		tileSpriteDataList.Clear();
		tileCount = Vector2.zero;
		ResetData();
		MarkAsChanged();
	}

	/// <summary>
	/// Adds a tile with the widget's own spriteName to each cell in the coordsMin to coordsMax box
	/// that has none, adding nothing if that sprite is missing from the atlas. With an empty list
	/// the sentinel min lies above the max, so the loops never run. New tiles fall inside the
	/// existing box, so no new SetRect is needed, and no MarkAsChanged call is made.
	/// </summary>
	public void FillEmpty()
	{
		HashSet<Vector2> e = new HashSet<Vector2>();
		for (int i = 0; i < tileSpriteDataList.Count; i++)
		{
			UITileSpriteData d = tileSpriteDataList[i];

			e.Add(d.coords);
		}

		UISpriteData spriteData = atlas.GetSprite(spriteName);

		for (float x = coordsMin.x; x < coordsMax.x + 1; x++)
		{
			for (float y = coordsMin.y; y < coordsMax.y + 1; y++)
			{
				Vector2 coords = new Vector2(x, y);
				if (e.Contains(coords) == false && spriteData != null)
				{
					UITileSpriteData tileSpriteData= new UITileSpriteData();
					tileSpriteData.Set(coords, spriteData);
					tileSpriteDataList.Add(tileSpriteData);
				}
			}
		}
	}

	public override void OnFill (List<Vector3> verts, List<Vector2> uvs, List<Color> cols)
	{
		Texture tex = mainTexture;
		if (tex == null) return;

		Color c = drawingColor;

		// The frame is drawn only when outerRect is larger than tileRect in both width and height:
		// eight quads, corners first, then edges, all using the widget's spriteName.
		if (outerRect.width > tileRect.width && outerRect.height > tileRect.height)
		{
			// Left and bottom pieces take the left and bottom margins, right and top pieces the right
			// and top ones.
			OuterFill(verts, uvs, cols, spriteName, new Rect(outerRect.x, outerRect.y, tileRect.x - outerRect.x, tileRect.y - outerRect.y));
			OuterFill(verts, uvs, cols, spriteName, new Rect(tileRect.xMax, outerRect.y, outerRect.xMax - tileRect.xMax, tileRect.y - outerRect.y));
			OuterFill(verts, uvs, cols, spriteName, new Rect(outerRect.x, tileRect.yMax, tileRect.x - outerRect.x, outerRect.yMax - tileRect.yMax));
			OuterFill(verts, uvs, cols, spriteName, new Rect(tileRect.xMax, tileRect.yMax, outerRect.xMax - tileRect.xMax, outerRect.yMax - tileRect.yMax));

			OuterFill(verts, uvs, cols, spriteName, new Rect(outerRect.x, tileRect.y, tileRect.x - outerRect.x, tileRect.height));
			OuterFill(verts, uvs, cols, spriteName, new Rect(tileRect.xMax, tileRect.y, outerRect.xMax - tileRect.xMax, tileRect.height));
			OuterFill(verts, uvs, cols, spriteName, new Rect(tileRect.x, outerRect.y, tileRect.width, tileRect.y - outerRect.y));
			OuterFill(verts, uvs, cols, spriteName, new Rect(tileRect.x, tileRect.yMax, tileRect.width, outerRect.yMax - tileRect.yMax));
		}

		// Tiles whose sprite is no longer in the atlas are skipped; every other tile gets one quad
		// recomputed through Apply against the current coordsMin and tileRect, in the widget's
		// colour with no gradient.
		for (int i = 0; i < tileSpriteDataList.Count; i++)
		{
			UITileSpriteData tileSpriteData = tileSpriteDataList[i];

			UISpriteData spriteData = atlas.GetSprite(tileSpriteData.spriteName);
			if (spriteData == null)
			{
				continue;
			}

			tileSpriteData.Apply(coordsMin, tileRect, width, height, tex, spriteData);
			verts.Add(tileSpriteData.Vertex0);
			verts.Add(tileSpriteData.Vertex1);
			verts.Add(tileSpriteData.Vertex2);
			verts.Add(tileSpriteData.Vertex3);

			uvs.Add(tileSpriteData.UV0);
			uvs.Add(tileSpriteData.UV1);
			uvs.Add(tileSpriteData.UV2);
			uvs.Add(tileSpriteData.UV3);

			cols.Add(c);
			cols.Add(c);
			cols.Add(c);
			cols.Add(c);
		}
	}

	/// <summary>
	/// Draws one quad over rect with UV corners filled by GetUVS, and leaves mSprite set to the
	/// named sprite.
	/// </summary>
	public void OuterFill (List<Vector3> verts, List<Vector2> uvs, List<Color> cols, string spriteName, Rect rect)
	{
		Texture tex = mainTexture;
		if (tex == null) return;
		mSprite = atlas.GetSprite(spriteName);
		if (mSprite == null) return;

		Color c = drawingColor;
		Vector3 uv0 = Vector3.zero;
		Vector3 uv1 = Vector3.zero;
		Vector3 uv2 = Vector3.zero;
		Vector3 uv3 = Vector3.zero;
		GetUVS(spriteName, ref uv0, ref uv1, ref uv2, ref uv3);

		verts.Add(new Vector3(rect.x, rect.y));
		verts.Add(new Vector3(rect.x, rect.yMax));
		verts.Add(new Vector3(rect.xMax, rect.yMax));
		verts.Add(new Vector3(rect.xMax, rect.y));

		uvs.Add(uv0);
		uvs.Add(uv1);
		uvs.Add(uv2);
		uvs.Add(uv3);

		cols.Add(c);
		cols.Add(c);
		cols.Add(c);
		cols.Add(c);
	}

	/// <summary>
	/// When the widget is active, recomputes the rect before setting mChanged; the panel is marked
	/// dirty and its layer checked only while the widget is on a panel, enabled, its GameObject
	/// active and mPlayMode false.
	/// </summary>
	public override void MarkAsChanged()
	{
		
		if (NGUITools.GetActive(this))
		{
			ResetData();
			mChanged = true;

			if (panel != null && enabled && NGUITools.GetActive(gameObject) && !mPlayMode)
			{
				SetDirty();
				CheckLayer();
			}
		}
	}
}
