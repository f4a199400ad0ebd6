using System.Security.Cryptography;
using System.Text;

namespace App.Platform
{
	/// <summary>
	/// Checks an item's RSA signature (SHA-256, PKCS#1 v1.5) over the UTF-8 bytes of its name and
	/// path joined by a newline, with the item's SubjectPublicKeyInfo key.
	/// </summary>
	internal static class SignatureVerifier
	{
		internal static bool Verify(QuotaTracker item, byte[] signature) {
			using (RSA rsa = RSA.Create()) {
				rsa.ImportSubjectPublicKeyInfo(item.GetPublicKey(), out _);
				byte[] data = Encoding.UTF8.GetBytes(item.Name + "\n" + item.Path);
				return rsa.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			}
		}
	}
}
