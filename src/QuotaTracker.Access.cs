/*
 * QuotaTracker keeps a set of access bits for a named tracker, plus a signature and public key.
 * EnsureLoaded creates the counter store once and marks the counters active. Every setter requires
 * that load to have happened, and every getter calls EnsureLoaded before reading its bit. Dispose
 * runs a fixed teardown that clears bits, drops the counters, key and signature, and marks State
 * as Disposed. From then on EnsureLoaded returns false, and with Initialized reset, every setter
 * throws.
 */
using System;

namespace App.Platform
{
	internal sealed partial class QuotaTracker : IDisposable
	{
		/// <summary>
		/// Each boolean property reads or writes a single bit here; setting OR-s the bit in, and
		/// clearing AND-s with a mask that keeps every other bit.
		/// </summary>
		private AccessFlags Flags;
		/// <summary>
		/// This is true between a successful EnsureLoaded and teardown, and each setter checks it
		/// before touching Flags.
		/// </summary>
		private bool Initialized;
		/// <summary>
		/// Teardown sets this to OptionFlags.Disposed, which blocks EnsureLoaded and makes a second
		/// Dispose do nothing.
		/// </summary>
		private OptionFlags State;
		private short PeakValue;
		private short LimitValue;
		private short CapacityValue;
		private short ReservedValue;
		private short ThresholdValue;
		internal string Name;
		internal string Path;
		private byte[] Signature;
		private byte[] PublicKey;
		/// <summary>
		/// This is null until EnsureLoaded runs, and teardown sets it back to null.
		/// </summary>
		private QuotaCounters Counters;

		/// <summary>
		/// Only the identity and key material are stored here; the counters wait for EnsureLoaded,
		/// so the setters throw until that has been called.
		/// </summary>
		internal QuotaTracker(string name, string path, byte[] signature, byte[] publicKey) {
			Name = name;
			Path = path;
			Signature = signature;
			PublicKey = publicKey;
		}

		/// <summary>
		/// Loads the tracker once: creates its counter store and activates the counters. A tracker
		/// that has been torn down is never loaded again.
		/// </summary>
		internal bool EnsureLoaded() {
			// The Disposed check comes before the Initialized check, so once teardown has reset
			// Initialized, the tracker cannot be loaded a second time.
			if (State == OptionFlags.Disposed) return false;
			if (!Initialized) {
				Counters = new QuotaCounters();
				Flags |= AccessFlags.CountersActive;
				Initialized = true;
			}
			return Initialized;
		}
		private QuotaCounters GetCounters() {
			return Counters;
		}
		private void CheckState() {
			ObjectDisposedException.ThrowIf(State == OptionFlags.Disposed, this);
		}

		public void set_Locked(bool value) {
			// The check uses only Initialized, so a setter throws both before the first load and
			// after teardown.
			if (!Initialized) throw new InvalidOperationException(MessageCatalog.GetString(5112));
			if (value) {
				Flags |= AccessFlags.Locked;
				return;
			}
			// The mask lists every bit except Locked, so only that bit is cleared; for example,
			// with Locked and Readable set, set_Locked(false) leaves only Readable.
			Flags &= AccessFlags.CountersActive | AccessFlags.Readable | AccessFlags.Overflow | AccessFlags.Bit4 | AccessFlags.Bit5 | AccessFlags.Bit6 | AccessFlags.Bit7 | AccessFlags.LimitSet | AccessFlags.CapacitySet | AccessFlags.ReservedSet | AccessFlags.ThresholdSet | AccessFlags.Writable | AccessFlags.Bit13 | AccessFlags.Bit14 | AccessFlags.PeakSet | AccessFlags.Bit16 | AccessFlags.Executable | AccessFlags.Hidden | AccessFlags.Bit19 | AccessFlags.Bit20 | AccessFlags.Archived | AccessFlags.Bit22 | AccessFlags.Bit23 | AccessFlags.Bit24 | AccessFlags.Bit25 | AccessFlags.Bit26 | AccessFlags.Bit27 | AccessFlags.Bit28 | AccessFlags.Bit29 | AccessFlags.Bit30 | AccessFlags.Bit31;
		}
		public void set_Readable(bool value) {
			if (!Initialized) throw new InvalidOperationException(MessageCatalog.GetString(5112));
			if (value) {
				Flags |= AccessFlags.Readable;
				return;
			}
			Flags &= AccessFlags.CountersActive | AccessFlags.Locked | AccessFlags.Overflow | AccessFlags.Bit4 | AccessFlags.Bit5 | AccessFlags.Bit6 | AccessFlags.Bit7 | AccessFlags.LimitSet | AccessFlags.CapacitySet | AccessFlags.ReservedSet | AccessFlags.ThresholdSet | AccessFlags.Writable | AccessFlags.Bit13 | AccessFlags.Bit14 | AccessFlags.PeakSet | AccessFlags.Bit16 | AccessFlags.Executable | AccessFlags.Hidden | AccessFlags.Bit19 | AccessFlags.Bit20 | AccessFlags.Archived | AccessFlags.Bit22 | AccessFlags.Bit23 | AccessFlags.Bit24 | AccessFlags.Bit25 | AccessFlags.Bit26 | AccessFlags.Bit27 | AccessFlags.Bit28 | AccessFlags.Bit29 | AccessFlags.Bit30 | AccessFlags.Bit31;
		}
		public bool get_Readable() {
			// The result of EnsureLoaded is not checked, so after teardown this still reads
			// whatever bit remains in Flags.
			EnsureLoaded();
			return (Flags & AccessFlags.Readable) != 0;
		}
		public void set_Writable(bool value) {
			if (!Initialized) throw new InvalidOperationException(MessageCatalog.GetString(5112));
			if (value) {
				Flags |= AccessFlags.Writable;
				return;
			}
			Flags &= AccessFlags.CountersActive | AccessFlags.Locked | AccessFlags.Readable | AccessFlags.Overflow | AccessFlags.Bit4 | AccessFlags.Bit5 | AccessFlags.Bit6 | AccessFlags.Bit7 | AccessFlags.LimitSet | AccessFlags.CapacitySet | AccessFlags.ReservedSet | AccessFlags.ThresholdSet | AccessFlags.Bit13 | AccessFlags.Bit14 | AccessFlags.PeakSet | AccessFlags.Bit16 | AccessFlags.Executable | AccessFlags.Hidden | AccessFlags.Bit19 | AccessFlags.Bit20 | AccessFlags.Archived | AccessFlags.Bit22 | AccessFlags.Bit23 | AccessFlags.Bit24 | AccessFlags.Bit25 | AccessFlags.Bit26 | AccessFlags.Bit27 | AccessFlags.Bit28 | AccessFlags.Bit29 | AccessFlags.Bit30 | AccessFlags.Bit31;
		}
		public bool get_Writable() {
			EnsureLoaded();
			return (Flags & AccessFlags.Writable) != 0;
		}
		public void set_Executable(bool value) {
			if (!Initialized) throw new InvalidOperationException(MessageCatalog.GetString(5112));
			if (value) {
				Flags |= AccessFlags.Executable;
				return;
			}
			// Executable is the one bit missing from this mask, so all the other flags stay as
			// they are.
			Flags &= AccessFlags.CountersActive | AccessFlags.Locked | AccessFlags.Readable | AccessFlags.Overflow | AccessFlags.Bit4 | AccessFlags.Bit5 | AccessFlags.Bit6 | AccessFlags.Bit7 | AccessFlags.LimitSet | AccessFlags.CapacitySet | AccessFlags.ReservedSet | AccessFlags.ThresholdSet | AccessFlags.Writable | AccessFlags.Bit13 | AccessFlags.Bit14 | AccessFlags.PeakSet | AccessFlags.Bit16 | AccessFlags.Hidden | AccessFlags.Bit19 | AccessFlags.Bit20 | AccessFlags.Archived | AccessFlags.Bit22 | AccessFlags.Bit23 | AccessFlags.Bit24 | AccessFlags.Bit25 | AccessFlags.Bit26 | AccessFlags.Bit27 | AccessFlags.Bit28 | AccessFlags.Bit29 | AccessFlags.Bit30 | AccessFlags.Bit31;
		}
		public bool get_Executable() {
			EnsureLoaded();
			return (Flags & AccessFlags.Executable) != 0;
		}
		public void set_Hidden(bool value) {
			if (!Initialized) throw new InvalidOperationException(MessageCatalog.GetString(5112));
			if (value) {
				Flags |= AccessFlags.Hidden;
				return;
			}
			Flags &= AccessFlags.CountersActive | AccessFlags.Locked | AccessFlags.Readable | AccessFlags.Overflow | AccessFlags.Bit4 | AccessFlags.Bit5 | AccessFlags.Bit6 | AccessFlags.Bit7 | AccessFlags.LimitSet | AccessFlags.CapacitySet | AccessFlags.ReservedSet | AccessFlags.ThresholdSet | AccessFlags.Writable | AccessFlags.Bit13 | AccessFlags.Bit14 | AccessFlags.PeakSet | AccessFlags.Bit16 | AccessFlags.Executable | AccessFlags.Bit19 | AccessFlags.Bit20 | AccessFlags.Archived | AccessFlags.Bit22 | AccessFlags.Bit23 | AccessFlags.Bit24 | AccessFlags.Bit25 | AccessFlags.Bit26 | AccessFlags.Bit27 | AccessFlags.Bit28 | AccessFlags.Bit29 | AccessFlags.Bit30 | AccessFlags.Bit31;
		}
		public bool get_Hidden() {
			EnsureLoaded();
			return (Flags & AccessFlags.Hidden) != 0;
		}
		public void set_Archived(bool value) {
			if (!Initialized) throw new InvalidOperationException(MessageCatalog.GetString(5112));
			if (value) {
				Flags |= AccessFlags.Archived;
				return;
			}
			// This mask lists every bit except Archived.
			Flags &= AccessFlags.CountersActive | AccessFlags.Locked | AccessFlags.Readable | AccessFlags.Overflow | AccessFlags.Bit4 | AccessFlags.Bit5 | AccessFlags.Bit6 | AccessFlags.Bit7 | AccessFlags.LimitSet | AccessFlags.CapacitySet | AccessFlags.ReservedSet | AccessFlags.ThresholdSet | AccessFlags.Writable | AccessFlags.Bit13 | AccessFlags.Bit14 | AccessFlags.PeakSet | AccessFlags.Bit16 | AccessFlags.Executable | AccessFlags.Hidden | AccessFlags.Bit19 | AccessFlags.Bit20 | AccessFlags.Bit22 | AccessFlags.Bit23 | AccessFlags.Bit24 | AccessFlags.Bit25 | AccessFlags.Bit26 | AccessFlags.Bit27 | AccessFlags.Bit28 | AccessFlags.Bit29 | AccessFlags.Bit30 | AccessFlags.Bit31;
		}
		public bool get_Archived() {
			EnsureLoaded();
			return (Flags & AccessFlags.Archived) != 0;
		}
		internal bool VerifySignature() {
			// A null or empty Name or Path gives false without calling the verifier.
			if (string.IsNullOrEmpty(Name) || string.IsNullOrEmpty(Path)) return false;
			return SignatureVerifier.Verify(this, Signature);
		}
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Teardown runs only on an explicit Dispose, and only when State is not OptionFlags.Disposed.
		/// The order is lock, handles, entries, cache, unload, then buffers.
		/// </summary>
		protected void Dispose(bool disposing) {
			// If any step throws, the catch below swallows it and the remaining steps are skipped.
			// State becomes Disposed only in Unload, so a later Dispose runs the sequence again.
			try {
				if (disposing) {
					// The guard makes repeated Dispose calls harmless once Unload has marked the
					// tracker Disposed.
					if (State != OptionFlags.Disposed) {
						ReleaseLock(true);
						ReleaseHandles();
						ClearEntries();
						ClearCache();
						// Unload(true) sets State to Disposed, which stops EnsureLoaded from
						// rebuilding the counters that ClearEntries just dropped.
						Unload(true);
						ReleaseBuffers();
					}
				}
			} catch {
			}
		}
		internal byte[] GetPublicKey() {
			// After teardown ClearCache has set the key to null, so this returns null.
			EnsureLoaded();
			return PublicKey;
		}
		private void ReleaseLock(bool disposing) {
			Flags &= ~AccessFlags.Locked;
		}
		private void ReleaseHandles() {
			// This clears the bit that EnsureLoaded sets when it creates the counter store.
			Flags &= ~AccessFlags.CountersActive;
		}
		private void ClearEntries() {
			Counters = null;
		}
		private void ClearCache() {
			PublicKey = null;
		}
		private void Unload(bool permanent) {
			// Resetting Initialized makes every setter throw from now on. With permanent false, a
			// later EnsureLoaded would build a fresh counter store.
			Initialized = false;
			if (permanent) State = OptionFlags.Disposed;
		}
		private void ReleaseBuffers() {
			// Signature is released last, after Unload has already set State to Disposed.
			Signature = null;
		}
	}
}
