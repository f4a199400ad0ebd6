using System.Globalization;

namespace App.Platform
{
	/// <summary>
	/// The code refers to its message texts by number; a message is given back as that number.
	/// </summary>
	internal static class MessageCatalog
	{
		internal static string GetString(int id) {
			return id.ToString(CultureInfo.InvariantCulture);
		}
	}
}
