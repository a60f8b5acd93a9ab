using System.Text;

/// <summary>
/// One shared builder: AppendFormat adds to it and GetString returns the text and empties it.
/// </summary>
public static class StringEditorGH
{
	static StringBuilder builder = new StringBuilder();

	public static void AppendFormat(string format, params object[] args)
	{
		builder.AppendFormat(format, args);
	}

	public static string GetString()
	{
		string text = builder.ToString();
		builder.Length = 0;
		return text;
	}
}
