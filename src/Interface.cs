/// <summary>
/// Static hooks that only write fixed messages, or the given message, to the Unity log.
/// </summary>
public static class Interface
{
	public static void Test1()
	{
		UnityEngine.Debug.Log("Interface Test1");
	}

	public static void Test2()
	{
		UnityEngine.Debug.Log("Interface Test2");
	}
	public static void ShowMessage(string message)
	{
		UnityEngine.Debug.Log("Interface ShowMessage:"+message);
	}
}
