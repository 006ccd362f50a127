using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ObsaDex.CloudServices.SecureApi
{
	/// <summary>
	/// Verifies an API call using HMAC-SHA1 for message authentication.
	/// </summary>
	/// <remarks>http://en.wikipedia.org/wiki/HMAC</remarks>
	public static class SecureCallSignature
	{
		#region Methods (4) 

		// Public Methods (2) 

		/// <summary>
		/// Determines if the hash is valid for the provided input.
		/// </summary>
		/// <param name="hash">The hash value to verify authenticity or null.</param>
		/// <param name="publicKey">The public identifier used to used to derive the hash.</param>
		/// <param name="secretKey">The secret key used to derive the hash.</param>
		/// <param name="method">The HTTP method called (e.g. GET, POST)</param>
		/// <param name="path">The path value requested.</param>
		/// <param name="queryString">The query string values in the request.</param>
		/// <returns>Returns true if authentiction passes.</returns>
		public static bool VerifyCallSignature(string hash, string publicKey, string secretKey, string method, string path, string queryString)
		{
			string generatedHash = GetCallSignature(publicKey, secretKey, method, path, queryString);
			// A null hash always fails. FixedTimeEquals returns false for different lengths, and
			// otherwise takes the same time wherever the first mismatch is.
			return hash != null && CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(hash), Encoding.UTF8.GetBytes(generatedHash));
		}

		/// <summary>
		/// Generates an HMAC-SHA1 hash for this api call.
		/// </summary>
		/// <param name="publicKey">The public identifier.</param>
		/// <param name="secretKey">The secret key.</param>
		/// <param name="method">The HTTP method called (e.g. GET, POST)</param>
		/// <param name="path">The path value requested.</param>
		/// <param name="queryString">The query string values in the request.</param>
		/// <returns>The derived Base64 string.</returns>
		public static string GetCallSignature(string publicKey, string secretKey, string method, string path, string queryString)
		{
			NameValueCollection queries = ParseQueryString(queryString);
			StringBuilder sortedQueries = new StringBuilder("?");
			// Sorting keys means parameter order in the request does not change the signature:
			// "?b=2&a=1" signs as "?a=1&b=2". A repeated key yields comma-joined values, so
			// "a=1&a=2" signs as "?a=1,2".
			foreach (var key in queries.AllKeys.OrderBy(k => k))
			{
				sortedQueries.AppendFormat("{0}={1}&", key, queries[key]);
			}
			// Drops the trailing '&'. With no parameters the builder stays "?", so the signed text
			// still ends in "?".
			if (sortedQueries.Length > 1)
			{
				sortedQueries.Remove(sortedQueries.Length - 1, 1);
			}

			// Example signed text: "GET\n/items\n?a=1&b=2".
			string toHash = method + "\n" +
				path + "\n" +
				sortedQueries;

			return ToHmacSha1String(toHash, secretKey);
		}

		// Private Methods (2) 

		private static NameValueCollection ParseQueryString(string queryString)
		{
			NameValueCollection nvc = new NameValueCollection();
			// An empty string gives an empty collection. A null queryString throws here.
			if (queryString.Length < 1)
			{
				return nvc;
			}

			string[] keyValues = queryString.Split('&');
			foreach (var keyValuePair in keyValues)
			{
				// The limit of 2 keeps '=' inside values: "t=a=b" gives key "t", value "a=b".
				string[] keyAndValue = keyValuePair.Split('=', 2);
				// Skips empty segments such as those from "&&" or a lone "?".
				if (keyValuePair.Trim('?', ' ').Length > 0)
				{
					string key = keyAndValue[0].Trim('?', ' ');
					key = Uri.UnescapeDataString(key);
					string value = keyAndValue.Length > 1 ? keyAndValue[1].Trim() : string.Empty;
					value = Uri.UnescapeDataString(value);
					nvc.Add(key, value);
				}
			}
			return nvc;
		}

		private static string ToHmacSha1String(string toHash, string secretKey)
		{
			// The key bytes are ASCII while the message is UTF-8; a caller computing the same
			// signature must match both.
			ASCIIEncoding enc = new ASCIIEncoding();
			byte[] rawHash;
			using (HMACSHA1 hasher = new HMACSHA1(enc.GetBytes(secretKey)))
			{
				rawHash = hasher.ComputeHash(Encoding.UTF8.GetBytes(toHash));
			}
			return Convert.ToBase64String(rawHash);
		}
		#endregion Methods 
	}
}
