using System;

namespace App.Platform
{
	/// <summary>
	/// The tracker's flag word. QuotaTracker.2.cs names the bits after their position, and
	/// QuotaTracker.cs in the order its masks list them; CountersActive shares bit 0, which every
	/// mask keeps.
	/// </summary>
	[Flags]
	internal enum AccessFlags
	{
		Bit0 = 1 << 0,
		Locked = 1 << 1,
		Readable = 1 << 2,
		Bit3 = 1 << 3,
		Bit4 = 1 << 4,
		Bit5 = 1 << 5,
		Bit6 = 1 << 6,
		Bit7 = 1 << 7,
		Bit8 = 1 << 8,
		Bit9 = 1 << 9,
		Bit10 = 1 << 10,
		Bit11 = 1 << 11,
		Writable = 1 << 12,
		Bit13 = 1 << 13,
		Bit14 = 1 << 14,
		Bit15 = 1 << 15,
		Bit16 = 1 << 16,
		Executable = 1 << 17,
		Hidden = 1 << 18,
		Bit19 = 1 << 19,
		Bit20 = 1 << 20,
		Archived = 1 << 21,
		Bit22 = 1 << 22,
		Bit23 = 1 << 23,
		Bit24 = 1 << 24,
		Bit25 = 1 << 25,
		Bit26 = 1 << 26,
		Bit27 = 1 << 27,
		Bit28 = 1 << 28,
		Bit29 = 1 << 29,
		Bit30 = 1 << 30,
		Bit31 = 1 << 31,

		Flag01 = 1 << 0,
		Flag02 = 1 << 1,
		Flag03 = 1 << 2,
		Overflow = 1 << 3,
		Flag04 = 1 << 4,
		Flag05 = 1 << 5,
		Flag06 = 1 << 6,
		Flag07 = 1 << 7,
		LimitSet = 1 << 8,
		CapacitySet = 1 << 9,
		ReservedSet = 1 << 10,
		ThresholdSet = 1 << 11,
		Flag08 = 1 << 12,
		Flag09 = 1 << 13,
		Flag10 = 1 << 14,
		PeakSet = 1 << 15,
		Flag11 = 1 << 16,
		Flag12 = 1 << 17,
		Flag13 = 1 << 18,
		Flag14 = 1 << 19,
		Flag15 = 1 << 20,
		Flag16 = 1 << 21,
		Flag17 = 1 << 22,
		Flag18 = 1 << 23,
		Flag19 = 1 << 24,
		Flag20 = 1 << 25,
		Flag21 = 1 << 26,
		Flag22 = 1 << 27,
		Flag23 = 1 << 28,
		Flag24 = 1 << 29,
		Flag25 = 1 << 30,
		Flag26 = 1 << 31,

		CountersActive = 1 << 0,
	}
}
