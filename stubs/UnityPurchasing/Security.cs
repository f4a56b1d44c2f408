// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security) and the key classes the IAP
// obfuscator generates into a project (GooglePlayTangle, AppleTangle). The tangles hold no key (empty data) and
// CrossPlatformValidator.Validate always throws: no receipt is ever found valid.
using System;

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt { }
	public class GooglePlayReceipt : IPurchaseReceipt { }
	public class AppleInAppPurchaseReceipt : IPurchaseReceipt { }

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("Receipt not valid: the stand-in store holds no keys");
		}
	}

	public static class GooglePlayTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}

	public static class AppleTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}
}
