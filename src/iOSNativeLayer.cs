/*
 * Binds three native functions from the iOS app binary through the "__Internal" library so C# can
 * call them, and holds a static JSON string.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class iOSNativeLayer : MonoBehaviour
{

	[DllImport("__Internal", EntryPoint = "setJSONStringParam")]
	public static extern void setJSONStringParam(string json);

	[DllImport("__Internal", EntryPoint = "startiOSGame")]
	public static extern void startiOSGame();

	[DllImport("__Internal", EntryPoint = "returnToNemesis")]
	public static extern void returnToNemesis( );

	public static string s_jsonParams;
}
