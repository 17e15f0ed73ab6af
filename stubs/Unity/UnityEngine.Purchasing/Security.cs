// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security) and for the obfuscated key classes
// GooglePlayTangle/AppleTangle that Unity IAP's obfuscator would generate into the game.
// The generated classes would hold the Google Play public key and the Apple root certificate; these hold no key
// (Data() is empty), so CrossPlatformValidator.Validate refuses every receipt with an IAPSecurityException.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    public class CrossPlatformValidator
    {
        readonly byte[] googlePublicKey, appleRootCert;
        readonly string appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.googlePublicKey = googlePublicKey ?? Array.Empty<byte>();
            this.appleRootCert = appleRootCert ?? Array.Empty<byte>();
            this.appBundleId = appBundleId;
        }

        /// <summary>Always throws: without the store keys no receipt signature can be checked.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (string.IsNullOrEmpty(unityIAPReceipt))
                throw new IAPSecurityException("Empty receipt");
            throw new IAPSecurityException(string.Format(
                "Receipt for {0} not validated: no Google Play public key ({1} bytes) or Apple root certificate ({2} bytes) in this build",
                appBundleId, googlePublicKey.Length, appleRootCert.Length));
        }
    }

    /// <summary>Generated key class; holds no key here.</summary>
    public class GooglePlayTangle
    {
        public static byte[] Data() => Array.Empty<byte>();
    }

    /// <summary>Generated key class; holds no key here.</summary>
    public class AppleTangle
    {
        public static byte[] Data() => Array.Empty<byte>();
    }
}
