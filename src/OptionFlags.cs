using System;

namespace App.Platform
{
	/// <summary>
	/// The tracker's state word; Bit0 marks a tracker that has been torn down.
	/// </summary>
	[Flags]
	internal enum OptionFlags
	{
		Bit0 = 1 << 0,
	}
}
