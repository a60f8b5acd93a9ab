// Stand-in for the UI kit's UILabel (not the real kit): keeps its text, draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { if (mText != value) { mText = value; MarkAsChanged(); } }
	}

	/// <summary>Shows the value of the popup list that is calling back right now.</summary>
	public void SetCurrentSelection()
	{
		if (UIPopupList.current != null) text = UIPopupList.current.value;
	}
}
