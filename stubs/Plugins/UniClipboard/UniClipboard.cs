// Stand-in for the UniClipboard Unity asset (the device clipboard): the text is kept in memory.
public class UniClipboard
{
	static string text = string.Empty;

	public static string GetText()
	{
		return text;
	}

	public static void SetText(string str)
	{
		text = str;
	}
}
