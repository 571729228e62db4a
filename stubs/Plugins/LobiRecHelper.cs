// Stand-in for the Lobi REC screen-recording SDK helper: recording is not supported here.
public static class LobiRecHelper
{
	public static bool IsSupported { get { return false; } }
	public static bool IsRec { get { return false; } }
	public static void SetRec(int rec) { }
	public static void StartRecoding() { }
	public static void PauseRecoding() { }
	public static void StopRecoding() { }
	public static void PostLobiRec(string gameObjectName, string callbackMethodName, string title, string postDescription, long postScore) { }
}
