using System;
using ObsaDex.CloudServices.SecureApi;

/// <summary>
/// Signs an API call as a caller would and checks it as the receiving side would.
/// </summary>
class Program
{
	static void Main()
	{
		string signature = SecureCallSignature.GetCallSignature("pub", "secret", "GET", "/api/items", "b=2&a=1");
		Console.WriteLine(signature);
		Console.WriteLine(SecureCallSignature.VerifyCallSignature(signature, "pub", "secret", "GET", "/api/items", "b=2&a=1"));
		Console.WriteLine(SecureCallSignature.VerifyCallSignature(signature, "pub", "secret", "GET", "/api/items", "b=3&a=1"));

		string deviceSignature = SecureCallSignatureDeprecated.GetCallSignature("dev1", "secret");
		Console.WriteLine(deviceSignature);
		Console.WriteLine(SecureCallSignatureDeprecated.VerifyCallSignature(deviceSignature, "dev1", "secret"));
	}
}
