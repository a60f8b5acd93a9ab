// Stand-in for the UI kit's UIBasicSprite (not the real kit): the shared sprite settings, no drawing of its own.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	protected static Vector2[] mTempPos = new Vector2[4];
	protected static Vector2[] mTempUVs = new Vector2[4];

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected bool mApplyGradient = false;

	public float pixelSize = 1f;

	public Color bottomLeftColor = Color.white;
	public Color bottomColor = Color.white;
	public Color bottomRightColor = Color.white;
	public Color leftColor = Color.white;
	public Color centerColor = Color.white;
	public Color rightColor = Color.white;
	public Color topLeftColor = Color.white;
	public Color topColor = Color.white;
	public Color topRightColor = Color.white;

	public virtual Type type
	{
		get { return mType; }
		set { if (mType != value) { mType = value; MarkAsChanged(); } }
	}

	/// <summary>Border sizes: x left, y bottom, z right, w top.</summary>
	public virtual Vector4 border { get { return new Vector4(0f, 0f, 0f, 0f); } }
}
