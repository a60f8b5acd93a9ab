// Stand-in for the UI kit's UILocalize (not the real kit): shows Localization.Get(key) on the UILabel beside it.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	[SerializeField] string mKey;

	public string key
	{
		get { return mKey; }
		set { mKey = value; OnLocalize(); }
	}

	void OnEnable() { OnLocalize(); }

	void OnLocalize()
	{
		if (string.IsNullOrEmpty(mKey)) return;
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = Localization.Get(mKey);
	}
}
