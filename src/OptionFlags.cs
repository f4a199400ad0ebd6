using System;

namespace App.Platform
{
	/// <summary>
	/// The tracker's state word; Disposed marks a tracker that has been torn down.
	/// </summary>
	[Flags]
	internal enum OptionFlags
	{
		Disposed = 1 << 0,
	}
}
