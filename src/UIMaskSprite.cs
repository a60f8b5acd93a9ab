/*
 * Draws an NGUI sliced sprite as a frame: the widget's edges are filled out to a box of size
 * centerSize around local (0,0), the sprite's border is drawn just inside that box, and the rest
 * of the box is left undrawn. OnFill builds three texture rectangles from the atlas sprite and its
 * borders, Fill2 stores them in the UV fields, and SlicedFill2 lays out six edges per axis and
 * emits the quads. The static scratch arrays are shared by every instance and hold values only
 * between their writes and reads within one fill. SimpleFill is the single-quad fallback used when
 * the scaled border is zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMaskSprite : UISprite
{
	/// <summary>
	/// Size in local units of the box around (0,0); its half-widths become the inner grid edges, so
	/// the widget must reach past them on each side for the quads to stay in order.
	/// </summary>
	[SerializeField] public Vector2 centerSize = new Vector2(10f, 10f);

	/// <summary>
	/// Six grid edges per axis for SlicedFill2; each fill overwrites them, so no value carries over
	/// between calls.
	/// </summary>
	protected static Vector2[] mTempPos2 = new Vector2[6];
	protected static Vector2[] mTempUVs2 = new Vector2[6];

	[System.NonSerialized] private Rect mInnerUV = new Rect();
	[System.NonSerialized] private Rect mOuterUV = new Rect();
	[System.NonSerialized] private Rect mMiddleUV = new Rect();

	/// <summary>
	/// Outer UV rect as (xMin, yMin, xMax, yMax), the corners SimpleFill maps onto the whole
	/// widget.
	/// </summary>
	Vector4 drawingUVs
	{
		get
		{
			return new Vector4(mOuterUV.xMin, mOuterUV.yMin, mOuterUV.xMax, mOuterUV.yMax);
		}
	}

	public override void OnFill (List<Vector3> verts, List<Vector2> uvs, List<Color> cols)
	{
		// Update the type as it may have changed
		type = Type.Sliced;

		Texture tex = mainTexture;
		if (tex == null) return;
		// The sprite is looked up once and kept in mSprite; if the atlas lacks spriteName, nothing
		// is drawn.
		if (mSprite == null) mSprite = atlas.GetSprite(spriteName);
		if (mSprite == null) return;

		// The outer pixel rect is inset half a pixel on each side. Example: a sprite at (0,0), 100
		// by 100, with borders of 10 gives outer (0.5, 0.5, 99, 99).
		Rect outer = new Rect(mSprite.x + 0.5f, mSprite.y + 0.5f, mSprite.width - 1f, mSprite.height - 1f);
		// Middle rect: the area inside the borders, grown by one pixel per side; the same sprite
		// gives (9, 9, 82, 82).
		Rect exmask = new Rect(mSprite.x + mSprite.borderLeft - 1f, mSprite.y + mSprite.borderTop - 1f, mSprite.width - mSprite.borderLeft - mSprite.borderRight + 2f, mSprite.height - mSprite.borderBottom - mSprite.borderTop + 2f);

		float refRatio = 3.3f;
		// The inner rect cuts in by each border times refRatio; the same sprite gives (33, 33, 34,
		// 34), so the UVs run outer, middle, inner from the texture edge inward.
		Rect inner = new Rect(mSprite.x + mSprite.borderLeft * refRatio, mSprite.y + mSprite.borderTop * refRatio, mSprite.width - mSprite.borderLeft * refRatio - mSprite.borderRight * refRatio, mSprite.height - mSprite.borderBottom * refRatio - mSprite.borderTop * refRatio);

		// Pixel rects become 0-to-1 texture coordinates, the space the UV fields hold.
		outer = NGUIMath.ConvertToTexCoords(outer, tex.width, tex.height);
		inner = NGUIMath.ConvertToTexCoords(inner, tex.width, tex.height);
		exmask = NGUIMath.ConvertToTexCoords(exmask, tex.width, tex.height);

		// Index of the first vertex added here, passed to onPostFill so a listener can find this
		// widget's vertices.
		int offset = verts.Count;
		// Argument order matters: exmask goes in as Fill2's middle rect.
		Fill2(verts, uvs, cols, outer, inner, exmask);
		if (onPostFill != null) onPostFill(this, offset, verts, uvs, cols);
	}

	/// <summary>
	/// Three-band version: stores the outer and inner UVs and emits up to eight quads through
	/// SlicedFill.
	/// </summary>
	protected void Fill (List<Vector3> verts, List<Vector2> uvs, List<Color> cols, Rect outer, Rect inner)
	{
		mOuterUV = outer;
		mInnerUV = inner;
		SlicedFill(verts, uvs, cols);
	}

	/// <summary>
	/// The fields must be set before SlicedFill2 runs, because it reads them instead of taking
	/// parameters.
	/// </summary>
	protected void Fill2 (List<Vector3> verts, List<Vector2> uvs, List<Color> cols, Rect outer, Rect inner, Rect middle)
	{
		mOuterUV = outer;
		mInnerUV = inner;
		mMiddleUV = middle;
		SlicedFill2 (verts, uvs, cols);
	}
	/// <summary>
	/// Regular fill function fills the sprite with 1 quad.
	/// </summary>

	private void SimpleFill (List<Vector3> verts, List<Vector2> uvs, List<Color> cols)
	{
		Vector4 dr = drawingDimensions;
		Vector4 dv = drawingUVs;
		Color c = drawingColor;

		verts.Add(new Vector3(dr.x, dr.y));
		verts.Add(new Vector3(dr.x, dr.w));
		verts.Add(new Vector3(dr.z, dr.w));
		verts.Add(new Vector3(dr.z, dr.y));

		uvs.Add(new Vector2(dv.x, dv.y));
		uvs.Add(new Vector2(dv.x, dv.w));
		uvs.Add(new Vector2(dv.z, dv.w));
		uvs.Add(new Vector2(dv.z, dv.y));

		if (!mApplyGradient)
		{
			cols.Add(c);
			cols.Add(c);
			cols.Add(c);
			cols.Add(c);
		}
		else
		{
			// The gradient corners use grid indices 1 and 2, so AddVertexColours gives this quad
			// centerColor, topColor, topRightColor and rightColor.
			AddVertexColours(cols, ref c, 1, 1);
			AddVertexColours(cols, ref c, 1, 2);
			AddVertexColours(cols, ref c, 2, 2);
			AddVertexColours(cols, ref c, 2, 1);
		}
	}

	/// <summary>
	/// Three-band fill on four edges per axis from the inherited mTempPos and mTempUVs; cell (1,1)
	/// is skipped, so the whole box of size centerSize stays undrawn.
	/// </summary>
	private void SlicedFill (List<Vector3> verts, List<Vector2> uvs, List<Color> cols)
	{
		// A zero border after scaling by pixelSize means there are no slices, so one quad covers
		// the widget and no hole is left.
		Vector4 br = border * pixelSize;

		if (br.x == 0f && br.y == 0f && br.z == 0f && br.w == 0f)
		{
			SimpleFill(verts, uvs, cols);
			return;
		}

		Color c = drawingColor;
		Vector4 dr = drawingDimensions;

		mTempPos[0].x = dr.x;
		mTempPos[0].y = dr.y;
		mTempPos[3].x = dr.z;
		mTempPos[3].y = dr.w;


		mTempPos[1].x = -centerSize.x/2;
		mTempPos[2].x = centerSize.x/2;

		mTempUVs[0].x = mOuterUV.xMin;
		mTempUVs[1].x = mInnerUV.xMin;
		mTempUVs[2].x = mInnerUV.xMax;
		mTempUVs[3].x = mOuterUV.xMax;

		mTempPos[1].y = -centerSize.y/2;
		mTempPos[2].y = centerSize.y/2;

		mTempUVs[0].y = mOuterUV.yMin;
		mTempUVs[1].y = mInnerUV.yMin;
		mTempUVs[2].y = mInnerUV.yMax;
		mTempUVs[3].y = mOuterUV.yMax;

		for (int x = 0; x < 3; ++x)
		{
			int x2 = x + 1;

			for (int y = 0; y < 3; ++y)
			{
				if (x == 1 && y == 1) continue;

				int y2 = y + 1;

				verts.Add(new Vector3(mTempPos[x].x, mTempPos[y].y));
				verts.Add(new Vector3(mTempPos[x].x, mTempPos[y2].y));
				verts.Add(new Vector3(mTempPos[x2].x, mTempPos[y2].y));
				verts.Add(new Vector3(mTempPos[x2].x, mTempPos[y].y));

				uvs.Add(new Vector2(mTempUVs[x].x, mTempUVs[y].y));
				uvs.Add(new Vector2(mTempUVs[x].x, mTempUVs[y2].y));
				uvs.Add(new Vector2(mTempUVs[x2].x, mTempUVs[y2].y));
				uvs.Add(new Vector2(mTempUVs[x2].x, mTempUVs[y].y));

				if (!mApplyGradient)
				{
					cols.Add(c);
					cols.Add(c);
					cols.Add(c);
					cols.Add(c);
				}
				else
				{
					AddVertexColours(cols, ref c, x, y);
					AddVertexColours(cols, ref c, x, y2);
					AddVertexColours(cols, ref c, x2, y2);
					AddVertexColours(cols, ref c, x2, y);
				}
			}
		}
	}

	/// <summary>
	/// Five-band fill: edges 0 and 5 are the widget's sides, 1 and 4 the box of size centerSize,
	/// and 2 and 3 that box inset by the sprite's border in local units, not scaled by pixelSize.
	/// </summary>
	private void SlicedFill2 (List<Vector3> verts, List<Vector2> uvs, List<Color> cols)
	{
		Vector4 br = border * pixelSize;

		if (br.x == 0f && br.y == 0f && br.z == 0f && br.w == 0f)
		{
			SimpleFill(verts, uvs, cols);
			return;
		}

		Color c = drawingColor;
		Vector4 dr = drawingDimensions;

		mTempPos2[0].x = dr.x;
		mTempPos2[0].y = dr.y;

		mTempPos2[1].x = -centerSize.x / 2;
		mTempPos2[1].y = -centerSize.y / 2;

		// Example: centerSize 10 by 10 with borders of 2 gives x edges dr.x, -5, -3, 3, 5, dr.z;
		// the edges must rise in this order, or quads overlap or flip.
		mTempPos2[2].x = -centerSize.x / 2 + mSprite.borderLeft;
		mTempPos2[2].y = -centerSize.y / 2 + mSprite.borderBottom;

		mTempPos2[3].x = centerSize.x / 2 - mSprite.borderRight;
		mTempPos2[3].y = centerSize.y / 2 - mSprite.borderTop;

		mTempPos2[4].x = centerSize.x / 2 ;
		mTempPos2[4].y = centerSize.y / 2 ;

		mTempPos2[5].x = dr.z;
		mTempPos2[5].y = dr.w;

		// The outer band maps from the texture edge to the middle rect, and the ring inside the
		// box maps from the middle rect to the inner rect.
		mTempUVs2[0].x = mOuterUV.xMin;
		mTempUVs2[0].y = mOuterUV.yMin;

		mTempUVs2[1].x = mMiddleUV.xMin;
		mTempUVs2[1].y = mMiddleUV.yMin;

		mTempUVs2[2].x = mInnerUV.xMin;
		mTempUVs2[2].y = mInnerUV.yMin;

		mTempUVs2[3].x = mInnerUV.xMax;
		mTempUVs2[3].y = mInnerUV.yMax;

		mTempUVs2[4].x = mMiddleUV.xMax;
		mTempUVs2[4].y = mMiddleUV.yMax;

		mTempUVs2[5].x = mOuterUV.xMax;
		mTempUVs2[5].y = mOuterUV.yMax;

		// Five by five cells, less the centre (2,2), makes 24 quads and 96 vertices; the centre
		// lies between the inset edges and is the undrawn hole.
		for (int x = 0; x < 5; ++x)
		{
			int x2 = x + 1;

			for (int y = 0; y < 5; ++y)
			{
				if (x == 2 && y == 2)
				{
					continue;
				}
				int y2 = y + 1;

				verts.Add(new Vector3(mTempPos2[x].x, mTempPos2[y].y));
				verts.Add(new Vector3(mTempPos2[x].x, mTempPos2[y2].y));
				verts.Add(new Vector3(mTempPos2[x2].x, mTempPos2[y2].y));
				verts.Add(new Vector3(mTempPos2[x2].x, mTempPos2[y].y));

				uvs.Add(new Vector2(mTempUVs2[x].x, mTempUVs2[y].y));
				uvs.Add(new Vector2(mTempUVs2[x].x, mTempUVs2[y2].y));
				uvs.Add(new Vector2(mTempUVs2[x2].x, mTempUVs2[y2].y));
				uvs.Add(new Vector2(mTempUVs2[x2].x, mTempUVs2[y].y));

				if (!mApplyGradient)
				{
					cols.Add(c);
					cols.Add(c);
					cols.Add(c);
					cols.Add(c);
				}
				else
				{
					// Grid indices here run from 0 to 5, but AddVertexColours only tells 0, 1 and
					// higher apart, so every index from 2 up takes the right or top colours.
					AddVertexColours(cols, ref c, x, y);
					AddVertexColours(cols, ref c, x, y2);
					AddVertexColours(cols, ref c, x2, y2);
					AddVertexColours(cols, ref c, x2, y);
				}
			}
		}
	}
	/// <summary>
	/// Maps a grid corner to one of nine gradient colours, tinted by color: y picks the bottom,
	/// middle or top row, x picks left, centre or right, and any value above 1 counts as the last.
	/// </summary>
	void AddVertexColours (List<Color> cols, ref Color color, int x, int y)
	{
		if (y == 0)
		{
			if (x == 0) cols.Add(bottomLeftColor * color);
			else if (x == 1) cols.Add(bottomColor * color);
			else cols.Add(bottomRightColor * color);
		}
		else if (y == 1)
		{
			if (x == 0) cols.Add(leftColor * color);
			else if (x == 1) cols.Add(centerColor * color);
			else cols.Add(rightColor * color);
		}
		else
		{
			if (x == 0) cols.Add(topLeftColor * color);
			else if (x == 1) cols.Add(topColor * color);
			else cols.Add(topRightColor * color);
		}
	}
}
