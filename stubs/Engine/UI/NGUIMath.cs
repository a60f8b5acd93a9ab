// Stand-in for the UI kit's NGUIMath (not the real kit): only the texture-coordinate conversion.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>A pixel rectangle (y down from the texture's top) as 0..1 texture coordinates (y up).</summary>
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0) return rect;
		return new Rect(rect.x / width, 1f - (rect.y + rect.height) / height, rect.width / width, rect.height / height);
	}
}
