/*
 * Stores four integer counters behind plain get and set pairs. Setters store the value as given
 * without any check, and getters return the last stored value, or zero before any set.
 */
namespace App.Platform
{
	/// <summary>
	/// The counter store of a loaded tracker.
	/// </summary>
	internal sealed class QuotaCounters
	{
		private int Used;
		private int Consumed;
		private int Released;
		private int Dropped;

		internal int GetUsed() {
			return Used;
		}
		internal void SetUsed(int value) {
			Used = value;
		}
		internal int GetConsumed() {
			return Consumed;
		}
		internal void SetConsumed(int value) {
			Consumed = value;
		}
		internal int GetReleased() {
			return Released;
		}
		internal void SetReleased(int value) {
			Released = value;
		}
		internal int GetDropped() {
			return Dropped;
		}
		internal void SetDropped(int value) {
			Dropped = value;
		}
	}
}
