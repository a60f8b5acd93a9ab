// Stand-in for the UI kit's UIPopupList (not the real kit): a list of items whose chosen value is sent to a receiver.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	/// <summary>The list whose value is being reported, during that callback only.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName;

	[SerializeField] string mSelectedItem;

	/// <summary>Setting stores the value and calls functionName on eventReceiver with current = this.</summary>
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			mSelectedItem = value;
			UIPopupList old = current;
			current = this;
			try
			{
				if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName);
			}
			finally { current = old; }
		}
	}
}
