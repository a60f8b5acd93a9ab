// Stand-in for the UI kit's UIPanel (not the real kit): refills its changed widgets each LateUpdate.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	void LateUpdate()
	{
		var list = UIWidget.enabledWidgets;
		for (int i = list.Count - 1; i >= 0; i--)
		{
			UIWidget w = list[i];
			if (w == null) { list.RemoveAt(i); continue; }
			if (w.mChanged && NGUITools.GetActive(w) && w.panel == this) w.Fill();
		}
	}
}
