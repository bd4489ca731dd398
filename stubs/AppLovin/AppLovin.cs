// Plain stand-in for the AppLovin SDK: setting the key and starting do nothing.
public static class AppLovin
{
	public static void SetSdkKey(string sdkKey) { }
	public static void InitializeSdk() { }
}
