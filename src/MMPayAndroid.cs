/*
 * Lazily created singleton that forwards payment requests to a static Java DoPay method on
 * Android. It passes the pay code along with the name of the Unity object and method that should
 * receive the result.
 */
using UnityEngine;

public class MMPayAndroid
{
	static MMPayAndroid _instance;
	AndroidJavaClass klass = new AndroidJavaClass("com.ObbeRix.ProtctTheForest.MMPayUnity");

	public MMPayAndroid ()
	{

	}

	public static MMPayAndroid Instance
	{
		get {
			if(_instance == null)
			{
				_instance = new MMPayAndroid();
			}
			return _instance;
		}
	}

	public class BillingResult
	{
		public const string NONE = "0";
		public const string SUCCESS = "1";
		public const string FAILED = "2";
		public const string CANCELLED = "3";
	}
	
	public void InitializeSdk()
	{
	}
	
	public void DoPay(string payCode,string gameObject,string runtimeScriptMethod)
	{
		klass.CallStatic("DoPay",payCode,gameObject,runtimeScriptMethod);
	}
}
