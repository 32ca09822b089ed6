// Stand-in for the MobileAppDetector plugin (IsFacebookInstalled): the device has the Facebook app
// unless the environment variable FACEBOOK_INSTALLED is "0", "false" or "no".
using System;

public static class MobileAppDetector
{
	public static bool IsFacebookInstalled()
	{
		var value = (Environment.GetEnvironmentVariable("FACEBOOK_INSTALLED") ?? "").Trim().ToLowerInvariant();
		return value != "0" && value != "false" && value != "no";
	}
}
