using UnityEngine;

/// <summary>
/// The title screen's touch label: press to start, or coming soon when no stage is left.
/// </summary>
public class PressToStart : MonoBehaviour
{
	public enum Type
	{
		PressToStart,
		ComingSoon,
	}

	[SerializeField] GameObject pressToStartLabel = null;
	[SerializeField] GameObject comingSoonLabel = null;

	Type type = Type.PressToStart;

	public void Set(Type _type)
	{
		type = _type;
		pressToStartLabel.SetActive(type == Type.PressToStart);
		comingSoonLabel.SetActive(type == Type.ComingSoon);
	}

	void OnClick()
	{
		if (type == Type.PressToStart)
		{
			SceneSingleton<GameManager>.Instance.StartProduction();
		}
	}
}
