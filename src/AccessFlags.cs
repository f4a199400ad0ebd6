using System;

namespace App.Platform
{
	/// <summary>
	/// The tracker's flag word, one name per bit; the bits with no known use are named after
	/// their position.
	/// </summary>
	[Flags]
	internal enum AccessFlags
	{
		CountersActive = 1 << 0,
		Locked = 1 << 1,
		Readable = 1 << 2,
		Overflow = 1 << 3,
		Bit4 = 1 << 4,
		Bit5 = 1 << 5,
		Bit6 = 1 << 6,
		Bit7 = 1 << 7,
		LimitSet = 1 << 8,
		CapacitySet = 1 << 9,
		ReservedSet = 1 << 10,
		ThresholdSet = 1 << 11,
		Writable = 1 << 12,
		Bit13 = 1 << 13,
		Bit14 = 1 << 14,
		PeakSet = 1 << 15,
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
	}
}
