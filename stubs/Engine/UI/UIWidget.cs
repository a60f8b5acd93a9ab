// Stand-in for the UI kit's UIWidget and its kept geometry (not the real kit): state only, no rendering.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The vertices, texture coordinates and colours a widget's last fill produced.</summary>
public class UIGeometry
{
	public readonly List<Vector3> verts = new List<Vector3>();
	public readonly List<Vector2> uvs = new List<Vector2>();
	public readonly List<Color> cols = new List<Color>();

	public bool hasVertices { get { return verts.Count > 0; } }

	public void Clear()
	{
		verts.Clear();
		uvs.Clear();
		cols.Clear();
	}
}

/// <summary>A rectangle of width × height centred on its transform; its UIPanel refills it when changed.</summary>
public class UIWidget : MonoBehaviour
{
	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, List<Vector3> verts, List<Vector2> uvs, List<Color> cols);

	/// <summary>Enabled widgets, for the panels to look through.</summary>
	internal static readonly List<UIWidget> enabledWidgets = new List<UIWidget>();

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	[System.NonSerialized] public OnPostFillCallback onPostFill;
	[System.NonSerialized] public readonly UIGeometry geometry = new UIGeometry();

	protected internal bool mChanged = true;
	protected internal bool mPlayMode = false;
	bool mListed;

	public Color color
	{
		get { return mColor; }
		set { if (!mColor.Equals(value)) { mColor = value; MarkAsChanged(); } }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { if (mColor.a != value) { mColor.a = value; MarkAsChanged(); } }
	}

	public int width
	{
		get { return mWidth; }
		set { if (mWidth != value) { mWidth = value; MarkAsChanged(); } }
	}

	public int height
	{
		get { return mHeight; }
		set { if (mHeight != value) { mHeight = value; MarkAsChanged(); } }
	}

	/// <summary>Left, bottom, right, top in local units, around the centre pivot.</summary>
	public virtual Vector4 drawingDimensions
	{
		get { return new Vector4(-mWidth * 0.5f, -mHeight * 0.5f, mWidth * 0.5f, mHeight * 0.5f); }
	}

	public Color drawingColor { get { return mColor; } }

	/// <summary>The nearest UIPanel on this object or one of its parents.</summary>
	public UIPanel panel
	{
		get
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null) return p;
			}
			return null;
		}
	}

	public virtual void MarkAsChanged() { mChanged = true; }

	public void SetDirty() { mChanged = true; }

	public void CheckLayer() { }

	public virtual void OnFill(List<Vector3> verts, List<Vector2> uvs, List<Color> cols) { }

	public virtual void MakePixelPerfect() { }

	protected virtual void OnEnable()
	{
		if (!mListed) { enabledWidgets.Add(this); mListed = true; }
		mChanged = true;
	}

	protected virtual void OnDisable()
	{
		if (mListed) { enabledWidgets.Remove(this); mListed = false; }
	}

	/// <summary>Called by the panel: rebuilds the geometry from OnFill.</summary>
	internal void Fill()
	{
		geometry.Clear();
		OnFill(geometry.verts, geometry.uvs, geometry.cols);
		mChanged = false;
	}
}
