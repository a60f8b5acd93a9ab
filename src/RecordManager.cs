/// <summary>
/// Holds a count of normal missile fires in a public field that starts at 0.
/// </summary>
public class RecordManager : SceneSingleton<RecordManager>
{
	public int normalMissileFireCnt = 0;
}
