/*
 * Walks one QuotaTracker through signing, loading, setting bounds, counters and attribute flags,
 * and printing its derived values.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using App.Platform;

// Signs one item's name and path, tracks its quota, prints what the tracker reports, then disposes it.
using RSA rsa = RSA.Create(2048);
string name = "reports";
string path = "/shares/team/reports";
// Matches the bytes, hash and padding SignatureVerifier checks: name, a newline, then path.
byte[] signature = rsa.SignData(Encoding.UTF8.GetBytes(name + "\n" + path), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

using (QuotaTracker tracker = new QuotaTracker(name, path, signature, rsa.ExportSubjectPublicKeyInfo())) {
	tracker.EnsureLoaded();
	tracker.Peak = 100;
	// In the tests, setting a bound to 32767 clears its Has flag.
	tracker.Limit = 32767;
	tracker.Capacity = 50;
	tracker.Used = 40;
	// Consumed is above Capacity; the tests expect Available to stop at 0.
	tracker.Consumed = 65;
	tracker.set_Readable(true);
	tracker.set_Writable(true);
	tracker.set_Writable(false);

	Console.WriteLine($"Peak {tracker.Peak}, used {tracker.Used}, remaining {tracker.Remaining}, has peak {tracker.HasPeak}");
	Console.WriteLine($"Limit {tracker.Limit}, has limit {tracker.HasLimit}");
	Console.WriteLine($"Capacity {tracker.Capacity}, consumed {tracker.Consumed}, available {tracker.Available}, has capacity {tracker.HasCapacity}");
	Console.WriteLine($"Readable {tracker.get_Readable()}, writable {tracker.get_Writable()}");
	Console.WriteLine($"Signature valid {tracker.VerifySignature()}");
}
