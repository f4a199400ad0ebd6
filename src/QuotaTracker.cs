/*
 * Exposes a tracker's quota figures as short properties in groups: a stored bound (Peak, Capacity,
 * Reserved, Threshold), a live counter read through GetCounters() (Used, Consumed, Released,
 * Dropped), a headroom derived from the two and clamped at zero, and a Has* flag test. Limit has
 * only the stored value and its flag. Stored values and their presence bits share the Flags field:
 * a setter marks its bit, except that writing short.MaxValue clears it. Counters are reached only
 * while CountersActive is set; otherwise reads give 0 and writes are dropped. Getters go through
 * CheckState(), while setters of stored values only require Initialized.
 */
using System;

namespace App.Platform
{
	internal sealed partial class QuotaTracker
	{
		// Public accessors.

		public short Peak
		{
			// Returns the stored value even when it is short.MaxValue with PeakSet cleared, so
			// callers need HasPeak to tell a present peak from a cleared one.
			get
			{
				CheckState();

				return PeakValue;
			}
			set
			{
				// Setters check Initialized directly rather than calling CheckState(), and they
				// throw before anything is stored, so a failed write leaves both the value and
				// Flags unchanged.
				if (!Initialized)
					throw new InvalidOperationException(MessageCatalog.GetString(5112));
				PeakValue = value;
				// A short can never exceed short.MaxValue, so this test is true only for that
				// exact value, the same as the == test in the other setters.
				if (PeakValue >= short.MaxValue) {
					// The mask lists every flag except PeakSet, so the AND clears just that bit
					// and keeps the counter, overflow and other presence bits; the value itself
					// stays stored.
					Flags &= AccessFlags.CountersActive		| AccessFlags.Overflow
													| AccessFlags.Locked		| AccessFlags.Readable
													| AccessFlags.Bit4		| AccessFlags.Bit5
													| AccessFlags.Bit6		| AccessFlags.Bit7
													| AccessFlags.LimitSet		| AccessFlags.CapacitySet
													| AccessFlags.ReservedSet		| AccessFlags.ThresholdSet
													| AccessFlags.Writable		| AccessFlags.Bit13
													| AccessFlags.Bit14		| AccessFlags.Bit16
													| AccessFlags.Executable		| AccessFlags.Hidden
													| AccessFlags.Bit19		| AccessFlags.Bit20
													| AccessFlags.Archived		| AccessFlags.Bit22
													| AccessFlags.Bit23		| AccessFlags.Bit24
													| AccessFlags.Bit25		| AccessFlags.Bit26
													| AccessFlags.Bit27		| AccessFlags.Bit28
													| AccessFlags.Bit29		| AccessFlags.Bit30
													| AccessFlags.Bit31;
				} else {
					// Any other value, including zero or a negative one, marks the peak as
					// present; repeated writes leave the bit set.
					Flags |= AccessFlags.PeakSet;
				}
			}
		}

		public short Used
		{
			get
			{
				CheckState();

				// Counter reads depend on CountersActive; without it GetCounters() is not called
				// and the property reports 0.
				if ((Flags & AccessFlags.CountersActive) != 0) {
					return (short)GetCounters().GetUsed();
				} else {
					return 0;
				}
			}
			set
			{
				CheckState();

				// With counters inactive the write is dropped silently, so a later read still
				// returns 0 rather than the value written.
				if ((Flags & AccessFlags.CountersActive) != 0) {
					GetCounters().SetUsed(value);
				}
			}
		}

		public short Remaining
		{
			get
			{
				// Headroom is Peak minus Used, computed in int and narrowed to short before the
				// clamp. For example, Peak 10 and Used 15 give -5, which is returned as 0. A peak
				// cleared to short.MaxValue still takes part, so Used 100 gives 32667.
				short a = (short)(Peak - Used);
				if (a < 0)
					a = 0;
				return a;
			}
		}

		public bool HasPeak
		{
			get
			{
				CheckState();

				return (Flags & AccessFlags.PeakSet) != 0;
			}
		}

		public short Limit
		{
			get
			{
				CheckState();

				return LimitValue;
			}
			set
			{
				if (!Initialized)
					throw new InvalidOperationException(MessageCatalog.GetString(5112));
				LimitValue = value;
				// Mirrors the Peak setter: only short.MaxValue clears LimitSet, with a mask that
				// keeps every other bit, including PeakSet.
				if (LimitValue == short.MaxValue) {
					Flags &= AccessFlags.CountersActive		| AccessFlags.Overflow
													| AccessFlags.Locked		| AccessFlags.Readable
													| AccessFlags.Bit4		| AccessFlags.Bit5
													| AccessFlags.Bit6		| AccessFlags.Bit7
													| AccessFlags.CapacitySet		| AccessFlags.ReservedSet
													| AccessFlags.ThresholdSet		| AccessFlags.Writable
													| AccessFlags.Bit13		| AccessFlags.Bit14
													| AccessFlags.PeakSet		| AccessFlags.Bit16
													| AccessFlags.Executable		| AccessFlags.Hidden
													| AccessFlags.Bit19		| AccessFlags.Bit20
													| AccessFlags.Archived		| AccessFlags.Bit22
													| AccessFlags.Bit23		| AccessFlags.Bit24
													| AccessFlags.Bit25		| AccessFlags.Bit26
													| AccessFlags.Bit27		| AccessFlags.Bit28
													| AccessFlags.Bit29		| AccessFlags.Bit30
													| AccessFlags.Bit31;
				} else {
					Flags |= AccessFlags.LimitSet;
				}
			}
		}

		public bool HasLimit
		{
			get
			{
				CheckState();

				return (Flags & AccessFlags.LimitSet) != 0;
			}
		}

		public short Capacity
		{
			get
			{
				CheckState();

				return CapacityValue;
			}
			set
			{
				if (!Initialized)
					throw new InvalidOperationException(MessageCatalog.GetString(5112));
				CapacityValue = value;
				// Clearing CapacitySet does not change Available, which reads the stored value and
				// not this flag.
				if (CapacityValue == short.MaxValue) {
					Flags &= AccessFlags.CountersActive		| AccessFlags.Overflow
													| AccessFlags.Locked		| AccessFlags.Readable
													| AccessFlags.Bit4		| AccessFlags.Bit5
													| AccessFlags.Bit6		| AccessFlags.Bit7
													| AccessFlags.LimitSet		| AccessFlags.ReservedSet
													| AccessFlags.ThresholdSet		| AccessFlags.Writable
													| AccessFlags.Bit13		| AccessFlags.Bit14
													| AccessFlags.PeakSet		| AccessFlags.Bit16
													| AccessFlags.Executable		| AccessFlags.Hidden
													| AccessFlags.Bit19		| AccessFlags.Bit20
													| AccessFlags.Archived		| AccessFlags.Bit22
													| AccessFlags.Bit23		| AccessFlags.Bit24
													| AccessFlags.Bit25		| AccessFlags.Bit26
													| AccessFlags.Bit27		| AccessFlags.Bit28
													| AccessFlags.Bit29		| AccessFlags.Bit30
													| AccessFlags.Bit31;
				} else {
					Flags |= AccessFlags.CapacitySet;
				}
			}
		}

		public short Consumed
		{
			get
			{
				CheckState();

				// Consumed reads the counters under the same CountersActive gate as Used.
				if ((Flags & AccessFlags.CountersActive) != 0) {
					return (short)GetCounters().GetConsumed();
				} else {
					return 0;
				}
			}
			set
			{
				CheckState();

				if ((Flags & AccessFlags.CountersActive) != 0) {
					GetCounters().SetConsumed(value);
				}
			}
		}

		public short Available
		{
			get
			{
				// Capacity 50 and Consumed 20 give 30. With counters inactive Consumed reads 0, so
				// the result is Capacity itself, or 0 if Capacity is negative.
				short a = (short)(Capacity - Consumed);
				if (a < 0)
					a = 0;
				return a;
			}
		}

		public bool HasCapacity
		{
			get
			{
				CheckState();

				return (Flags & AccessFlags.CapacitySet) != 0;
			}
		}

		public short Reserved
		{
			get
			{
				CheckState();

				return ReservedValue;
			}
			set
			{
				if (!Initialized)
					throw new InvalidOperationException(MessageCatalog.GetString(5112));
				ReservedValue = value;
				// The mask omits only ReservedSet.
				if (ReservedValue == short.MaxValue) {
					Flags &= AccessFlags.CountersActive		| AccessFlags.Overflow
													| AccessFlags.Locked		| AccessFlags.Readable
													| AccessFlags.Bit4		| AccessFlags.Bit5
													| AccessFlags.Bit6		| AccessFlags.Bit7
													| AccessFlags.LimitSet		| AccessFlags.CapacitySet
													| AccessFlags.ThresholdSet		| AccessFlags.Writable
													| AccessFlags.Bit13		| AccessFlags.Bit14
													| AccessFlags.PeakSet		| AccessFlags.Bit16
													| AccessFlags.Executable		| AccessFlags.Hidden
													| AccessFlags.Bit19		| AccessFlags.Bit20
													| AccessFlags.Archived		| AccessFlags.Bit22
													| AccessFlags.Bit23		| AccessFlags.Bit24
													| AccessFlags.Bit25		| AccessFlags.Bit26
													| AccessFlags.Bit27		| AccessFlags.Bit28
													| AccessFlags.Bit29		| AccessFlags.Bit30
													| AccessFlags.Bit31;
				} else {
					Flags |= AccessFlags.ReservedSet;
				}
			}
		}

		public short Released
		{
			get
			{
				CheckState();

				if ((Flags & AccessFlags.CountersActive) != 0) {
					return (short)GetCounters().GetReleased();
				} else {
					return 0;
				}
			}
			set
			{
				CheckState();

				if ((Flags & AccessFlags.CountersActive) != 0) {
					GetCounters().SetReleased(value);
				}
			}
		}

		public short Pending
		{
			get
			{
				// Pending uses the same clamp; Reserved 8 and Released 3 give 5.
				short a = (short)(Reserved - Released);
				if (a < 0)
					a = 0;
				return a;
			}
		}

		public bool HasReserved
		{
			get
			{
				CheckState();

				return (Flags & AccessFlags.ReservedSet) != 0;
			}
		}

		public short Threshold
		{
			get
			{
				CheckState();

				return ThresholdValue;
			}
			set
			{
				if (!Initialized)
					throw new InvalidOperationException(MessageCatalog.GetString(5112));
				ThresholdValue = value;
				// The mask omits only ThresholdSet. Every stored bound is cleared by the same
				// value, so none of them can hold short.MaxValue while its Has* flag is true.
				if (ThresholdValue == short.MaxValue) {
					Flags &= AccessFlags.CountersActive		| AccessFlags.Overflow
													| AccessFlags.Locked		| AccessFlags.Readable
													| AccessFlags.Bit4		| AccessFlags.Bit5
													| AccessFlags.Bit6		| AccessFlags.Bit7
													| AccessFlags.LimitSet		| AccessFlags.CapacitySet
													| AccessFlags.ReservedSet
													| AccessFlags.Writable		| AccessFlags.Bit13
													| AccessFlags.Bit14		| AccessFlags.PeakSet
													| AccessFlags.Bit16		| AccessFlags.Executable
													| AccessFlags.Hidden		| AccessFlags.Bit19
													| AccessFlags.Bit20		| AccessFlags.Archived
													| AccessFlags.Bit22		| AccessFlags.Bit23
													| AccessFlags.Bit24		| AccessFlags.Bit25
													| AccessFlags.Bit26		| AccessFlags.Bit27
													| AccessFlags.Bit28		| AccessFlags.Bit29
													| AccessFlags.Bit30		| AccessFlags.Bit31;
				} else {
					Flags |= AccessFlags.ThresholdSet;
				}
			}
		}

		public short Dropped
		{
			get
			{
				CheckState();

				if ((Flags & AccessFlags.CountersActive) != 0) {
					return (short)GetCounters().GetDropped();
				} else {
					return 0;
				}
			}
			set
			{
				CheckState();

				if ((Flags & AccessFlags.CountersActive) != 0) {
					GetCounters().SetDropped(value);
				}
			}
		}

		public short Spare
		{
			get
			{
				// Spare is Threshold minus Dropped with the same clamp; Threshold 4 and Dropped 9
				// give 0.
				short a = (short)(Threshold - Dropped);
				if (a < 0)
					a = 0;
				return a;
			}
		}

		public bool HasThreshold
		{
			get
			{
				CheckState();

				return (Flags & AccessFlags.ThresholdSet) != 0;
			}
		}

		public bool HasOverflow
		{
			get
			{
				CheckState();

				// Overflow is only read here; none of these setters sets it, and every one of
				// their masks keeps it.
				return (Flags & AccessFlags.Overflow) != 0;
			}
		}
	}
}
