using System;
using System.Security.Cryptography;
using System.Text;

namespace ObsaDex.CloudServices.SecureApi
{
	/// <summary>
	/// Verifies an API call using SHA1 hashes.
	/// </summary>
	public static class SecureCallSignatureDeprecated
	{
		#region Methods (5) 

		// Public Methods (2) 

		/// <summary>
		/// Determines if the hash is valid for the provided input.
		/// </summary>
		/// <param name="hash">The hash value to verify authenticity or null.</param>
		/// <param name="deviceId">The device identifier used to used to derive the hash.</param>
		/// <param name="secretKey">The secret key used to derive the hash.</param>
		/// <returns>Returns true if authentiction passes.</returns>
		public static bool VerifyCallSignature(string hash, string deviceId, string secretKey)
		{
			string generatedHash = GetCallSignature(deviceId, secretKey);
			return hash != null && CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(hash), Encoding.UTF8.GetBytes(generatedHash));
		}

		/// <summary>
		/// Generates a SHA1 hash for this api call.
		/// </summary>
		/// <param name="deviceId">The device identifier.</param>
		/// <param name="secretKey">The secret key.</param>
		/// <returns>The derived hexadecimal string.</returns>
		public static string GetCallSignature(string deviceId, string secretKey)
		{
			// There is no separator, so deviceId "ab" with secret "c" hashes the same as "a" with
			// "bc".
			string toHash = deviceId + secretKey;
			return ToSha1String(toHash);
		}

		// Private Methods (3) 

		private static string ToSha1String(string toHash)
		{
			using (var hasher = new SHA1CryptoServiceProvider())
			{
				return StringHash(toHash, hasher);
			}
		}

		private static string StringHash(string toHash, HashAlgorithm hasher)
		{
			ASCIIEncoding enc = new ASCIIEncoding();
			// Input is ASCII-encoded before hashing.
			byte[] hash = hasher.ComputeHash(enc.GetBytes(toHash));
			return ToHexString(hash);
		}

		private static string ToHexString(byte[] bytes)
		{
			if (bytes == null)
			{
				throw new ArgumentNullException("bytes", "The array must not be null.");
			}
			char[] hex = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f' };
			char[] chars = new char[bytes.Length * 2];
			for (int i = 0; i < bytes.Length; i++)
			{
				int b = bytes[i];
				// Each byte becomes two lowercase hex digits, high nibble first: 0x3F gives "3f",
				// so a 20-byte SHA1 hash gives 40 characters.
				chars[i * 2] = hex[b >> 4];
				chars[i * 2 + 1] = hex[b & 0xF];
			}
			return new string(chars);
		}
		#endregion Methods 
	}
}
