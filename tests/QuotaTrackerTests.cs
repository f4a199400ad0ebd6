/*
 * Exercises QuotaTracker through its public surface only. Bounds and attributes must refuse writes
 * before EnsureLoaded, while counters must silently read zero. The remaining tests check that each
 * bound or attribute setter changes only its own flag, that remainders stop at zero, that
 * signatures bind name, path and key, and that Dispose is final.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using App.Platform;
using Xunit;

public class QuotaTrackerTests
{
	private static bool[] HasBounds(QuotaTracker t) {
		return new[] { t.HasPeak, t.HasLimit, t.HasCapacity, t.HasReserved, t.HasThreshold };
	}

	[Fact]
	public void BoundsNeedLoadingAndUnlimitedClearsOnlyItsOwnFlag() {
		QuotaTracker t = new QuotaTracker("item", "/items/item", null, null);
		// The exception message is the MessageCatalog id rendered as text, so the test compares it
		// against the number.
		Assert.Equal("5112", Assert.Throws<InvalidOperationException>(() => t.Limit = 5).Message);
		Assert.True(t.EnsureLoaded());
		Assert.Equal(new bool[5], HasBounds(t));

		Action<short>[] set = { v => t.Peak = v, v => t.Limit = v, v => t.Capacity = v, v => t.Reserved = v, v => t.Threshold = v };
		// Each pass first sets every bound to -3, which proves negative values count as set. It
		// then sets bound i to 32767, which must clear only that bound's flag.
		for (int i = 0; i < set.Length; i++) {
			foreach (Action<short> s in set)
				s(-3);
			set[i](32767);
			bool[] expected = { true, true, true, true, true };
			expected[i] = false;
			Assert.Equal(expected, HasBounds(t));
			Assert.False(t.HasOverflow);
		}
		Assert.Equal(32767, t.Threshold);
		t.Peak = 32767;
		Assert.Equal(32767, t.Peak);
		t.Used = 7;
		Assert.Equal(7, t.Used);
	}

	[Fact]
	public void CountersAreInactiveUntilLoadedAndRemaindersClampAtZero() {
		QuotaTracker t = new QuotaTracker("item", "/items/item", null, null);
		// Before loading, counter writes are dropped rather than throwing, so both counters read
		// back as 0.
		t.Used = 40;
		t.Dropped = 40;
		Assert.Equal(0, t.Used);
		Assert.Equal(0, t.Dropped);

		t.EnsureLoaded();
		t.Peak = 100;
		t.Capacity = 50;
		t.Reserved = 30;
		t.Threshold = 20;
		t.Used = 40;
		t.Consumed = 10;
		t.Released = 5;
		t.Dropped = 15;
		// Worked: 100 minus 40 gives 60, 50 minus 10 gives 40, 30 minus 5 gives 25, and 20 minus
		// 15 gives 5. This pairs Peak with Used, Capacity with Consumed, Reserved with Released,
		// and Threshold with Dropped.
		Assert.Equal(new short[] { 60, 40, 25, 5 }, new[] { t.Remaining, t.Available, t.Pending, t.Spare });
		Assert.True(t.HasPeak);

		t.Used = 130;
		t.Consumed = 51;
		t.Released = 31;
		t.Dropped = 21;
		// Each counter now exceeds its bound, so every remainder clamps to 0 while the counters
		// keep their raw values.
		Assert.Equal(new short[] { 0, 0, 0, 0 }, new[] { t.Remaining, t.Available, t.Pending, t.Spare });
		Assert.Equal(new short[] { 130, 51, 31, 21 }, new[] { t.Used, t.Consumed, t.Released, t.Dropped });
	}

	[Fact]
	public void EachAttributeSetsAndClearsOnlyItself() {
		QuotaTracker t = new QuotaTracker("item", "/items/item", null, null);
		Assert.Throws<InvalidOperationException>(() => t.set_Readable(true));
		t.EnsureLoaded();
		t.Limit = 5;
		t.Used = 3;

		Action<bool>[] set = { t.set_Readable, t.set_Writable, t.set_Executable, t.set_Hidden, t.set_Archived, t.set_Locked };
		Func<bool[]> get = () => new[] { t.get_Readable(), t.get_Writable(), t.get_Executable(), t.get_Hidden(), t.get_Archived() };
		// set_Locked has no getter in the list, so on its pass (i is 5) all five attributes that
		// are read stay true.
		for (int i = 0; i < set.Length; i++) {
			foreach (Action<bool> s in set)
				s(true);
			set[i](false);
			bool[] expected = { true, true, true, true, true };
			if (i < expected.Length)
				expected[i] = false;
			Assert.Equal(expected, get());
			Assert.False(t.HasOverflow);
		}
		Assert.Equal(new[] { false, true, false, false, false }, HasBounds(t));
		Assert.Equal(3, t.Used);
	}

	[Fact]
	public void SignatureCoversNameAndPathWithTheItemsKey() {
		using RSA rsa = RSA.Create(2048);
		using RSA other = RSA.Create(2048);
		byte[] key = rsa.ExportSubjectPublicKeyInfo();
		byte[] signature = rsa.SignData(Encoding.UTF8.GetBytes("item\n/items/item"), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

		QuotaTracker good = new QuotaTracker("item", "/items/item", signature, key);
		Assert.True(good.VerifySignature());
		Assert.Same(key, good.GetPublicKey());
		// Each variant alters the path, key or name that the signature covered, so each must fail
		// to verify.
		Assert.False(new QuotaTracker("item", "/items/other", signature, key).VerifySignature());
		Assert.False(new QuotaTracker("item", "/items/item", signature, other.ExportSubjectPublicKeyInfo()).VerifySignature());
		Assert.False(new QuotaTracker("", "/items/item", signature, key).VerifySignature());
		Assert.False(new QuotaTracker("item", null, signature, key).VerifySignature());
	}

	[Fact]
	public void DisposeTearsDownForGood() {
		QuotaTracker t = new QuotaTracker("item", "/items/item", null, new byte[1]);
		t.EnsureLoaded();
		t.set_Readable(true);
		t.Dispose();
		Assert.Throws<ObjectDisposedException>(() => t.Used);
		Assert.Throws<ObjectDisposedException>(() => t.Limit);
		Assert.Null(t.GetPublicKey());
		Assert.False(t.EnsureLoaded());
		// After Dispose, counter and bound reads throw and the key is cleared, but attribute reads
		// still answer and a second Dispose must not throw.
		Assert.True(t.get_Readable());
		t.Dispose();

		QuotaTracker never = new QuotaTracker("item", "/items/item", null, new byte[1]);
		never.Dispose();
		Assert.Throws<ObjectDisposedException>(() => never.Used);
		Assert.Null(never.GetPublicKey());
		Assert.False(never.EnsureLoaded());
	}
}
