/*
 * Checks both signature schemes against fixed expected values, and shows which parts of a call a
 * signature depends on. The checks show that the order of query pairs, a leading '?' and empty
 * pairs make no difference. A value-less pair, text after a second '=', and decoded characters all
 * change the result. Verification fails if the secret, method, path, query, device or signature
 * differs.
 */
using ObsaDex.CloudServices.SecureApi;
using Xunit;

namespace ObsaDex.Tests
{
	/// <summary>
	/// Signs and verifies calls through both signature schemes.
	/// </summary>
	public class SecureCallSignatureTests
	{
		/// <summary>
		/// Expected signature for the GET /api/items call below; several checks reuse it.
		/// </summary>
		private const string ItemsSignature = "+9zd/vntBKuSPA+ZH9UhCtUxHgw=";

		[Fact]
		public void HmacSignatureVerifiesOnlyTheSameCall()
		{
			Assert.Equal(ItemsSignature, SecureCallSignature.GetCallSignature("pub", "secret", "GET", "/api/items", "b=2&a=1%20x"));
			// Pairs in a different order with a leading '?' still verify, so the query must be
			// normalised before signing.
			Assert.True(SecureCallSignature.VerifyCallSignature(ItemsSignature, "pub", "secret", "GET", "/api/items", "?a=1%20x&b=2"));
			Assert.False(SecureCallSignature.VerifyCallSignature(ItemsSignature, "pub", "other", "GET", "/api/items", "b=2&a=1%20x"));
			Assert.False(SecureCallSignature.VerifyCallSignature(ItemsSignature, "pub", "secret", "POST", "/api/items", "b=2&a=1%20x"));
			Assert.False(SecureCallSignature.VerifyCallSignature(ItemsSignature, "pub", "secret", "GET", "/api/other", "b=2&a=1%20x"));
			Assert.False(SecureCallSignature.VerifyCallSignature(ItemsSignature, "pub", "secret", "GET", "/api/items", "b=3&a=1%20x"));
		}

		[Fact]
		public void DeviceSignatureVerifiesOnlyTheSameDevice()
		{
			string signature = SecureCallSignatureDeprecated.GetCallSignature("dev1", "secret");
			Assert.Equal("51028dc527a4a58129ab64615569ec39b1e8622e", signature);
			Assert.True(SecureCallSignatureDeprecated.VerifyCallSignature(signature, "dev1", "secret"));
			Assert.False(SecureCallSignatureDeprecated.VerifyCallSignature(signature, "dev2", "secret"));
			// A null signature makes verification return false rather than throw.
			Assert.False(SecureCallSignatureDeprecated.VerifyCallSignature(null, "dev1", "secret"));
		}

		[Fact]
		public void QueryParsingSignsEmptyQueryAndEveryPartOfEachPair()
		{
			Assert.Equal("xE1kLkdro0jrs+iX2D6LG8r7Jt4=", SecureCallSignature.GetCallSignature("pub", "secret", "GET", "/", ""));
			// Empty pairs from doubled and trailing '&' leave the signature unchanged.
			Assert.Equal(ItemsSignature, SecureCallSignature.GetCallSignature("pub", "secret", "GET", "/api/items", "b=2&&a=1%20x&"));
			// A pair with no '=' still counts, so adding "flag" changes the signature.
			Assert.NotEqual(ItemsSignature, SecureCallSignature.GetCallSignature("pub", "secret", "GET", "/api/items", "b=2&flag&a=1%20x"));
			// The value is taken up to the end of the pair, not just to a second '=', so "1=2" and
			// "1=3" differ.
			Assert.NotEqual(SecureCallSignature.GetCallSignature("pub", "secret", "GET", "/", "a=1=2"), SecureCallSignature.GetCallSignature("pub", "secret", "GET", "/", "a=1=3"));
			Assert.NotEqual(SecureCallSignature.GetCallSignature("pub", "secret", "GET", "/", "q=%C3%A9"), SecureCallSignature.GetCallSignature("pub", "secret", "GET", "/", "q=%C3%BC"));
		}
	}
}
