namespace App.Platform
{
	internal static class StringUtil
	{
		internal static bool IsNullOrEmpty(string value) {
			return string.IsNullOrEmpty(value);
		}
	}
}
