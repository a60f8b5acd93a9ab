/*
 * Tests the mesh of the board frame (UITileSprite) and of the tutorial mask (UIMaskSprite). Each
 * quad is four vertices. The frame has 8 surround quads followed by 16 tile quads, 24 in all.
 * Edits take effect after one tick.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WidgetTests : GameTest
{
	[Fact]
	public void BoardFrameDrawsSixteenCentredTilesInsideItsSurround()
	{
		Play(6);
		List<Vector3> verts = Program.Find("Board Frame").GetComponent<UITileSprite>().geometry.verts;

		// The surround starts at -284. The tile quads begin at quad 8, with left edges 132 apart
		// from -264, and the last tile's far corner (264, 264) is its third vertex.
		Assert.Equal(24 * 4, verts.Count);
		Assert.Equal(new Vector3(-284f, -284f), verts[0]);
		List<Vector3> tiles = verts.Skip(8 * 4).ToList();
		Assert.Equal(new[] { -264f, -132f, 0f, 132f }, tiles.Select(v => v.x).Where((x, i) => i % 4 == 0).Distinct().OrderBy(x => x));
		Assert.Equal(new Vector3(264f, 264f), tiles[tiles.Count - 2]);
	}

	[Fact]
	public void TileEditsRedrawTheGrid()
	{
		Play(6);
		UITileSprite frame = Program.Find("Board Frame").GetComponent<UITileSprite>();
		List<Vector2> uvs = frame.geometry.uvs;

		// Adding a block at (1, 1) gives that tile a different uv. Removing the tile at (3, 3)
		// drops one quad, leaving 23.
		frame.Add(new Vector2(1f, 1f), "block");
		Engine.Tick(Program.FrameTime);
		Assert.Equal(24 * 4, uvs.Count);
		Assert.NotEqual(uvs[12 * 4], uvs[13 * 4]);

		frame.Remove(new Vector2(3f, 3f));
		Engine.Tick(Program.FrameTime);
		Assert.Equal(23 * 4, uvs.Count);

		// FillEmpty restores all 16 tiles, and Clear leaves only the 8 surround quads, all within
		// ±284.
		frame.FillEmpty();
		frame.MarkAsChanged();
		Engine.Tick(Program.FrameTime);
		Assert.Equal(24 * 4, frame.geometry.verts.Count);
		Assert.Equal(new Vector3(264f, 264f), frame.geometry.verts[24 * 4 - 2]);

		frame.Clear();
		Engine.Tick(Program.FrameTime);
		Assert.Equal(8 * 4, frame.geometry.verts.Count);
		Assert.All(frame.geometry.verts, v => Assert.InRange(v.x, -284f, 284f));
	}

	[Fact]
	public void AnUnevenSurroundReachesEachOuterEdge()
	{
		Play(6);
		UITileSprite frame = Program.Find("Board Frame").GetComponent<UITileSprite>();

		// Width 588 and height 578 from -284 put the outer edges at 304 and 294. The surround
		// reaches those edges, and no vertex lies between the tile edge 264 and either of them.
		frame.outerRect = new Rect(-284f, -284f, 588f, 578f);
		frame.MarkAsChanged();
		Engine.Tick(Program.FrameTime);

		List<Vector3> surround = frame.geometry.verts.Take(8 * 4).ToList();
		Assert.Equal(304f, surround.Max(v => v.x));
		Assert.Equal(294f, surround.Max(v => v.y));
		Assert.DoesNotContain(surround, v => v.x > 264f && v.x < 304f || v.y > 264f && v.y < 294f);
	}

	[Fact]
	public void TutorialMaskLeavesItsCentreOpen()
	{
		Play(6);
		// The mask spans ±280, and none of its 24 quads covers the centre (0, 0).
		UIMaskSprite mask = Program.Find("Tutorial Mask").GetComponent<UIMaskSprite>();
		List<Vector3> verts = mask.geometry.verts;

		Assert.Equal(24 * 4, verts.Count);
		Assert.Equal(new Vector3(-280f, -280f), verts[0]);
		Assert.Equal(new Vector3(280f, 280f), verts[verts.Count - 2]);
		Assert.DoesNotContain(Enumerable.Range(0, 24), q => verts[q * 4].x < 0f && verts[q * 4 + 2].x > 0f && verts[q * 4].y < 0f && verts[q * 4 + 2].y > 0f);
	}

	[Fact]
	public void MaskWithoutBorderFallsBackToOneQuad()
	{
		Play(6);
		UIMaskSprite mask = Program.Find("Tutorial Mask").GetComponent<UIMaskSprite>();

		// A sprite without a border gives a single quad over the whole ±280 area.
		mask.spriteName = "tile";
		Engine.Tick(Program.FrameTime);

		Assert.Equal(new[] { new Vector3(-280f, -280f), new Vector3(-280f, 280f), new Vector3(280f, 280f), new Vector3(280f, -280f) }, mask.geometry.verts);
	}
}
