// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security). The game's
// obfuscated key classes hold no key, so the validator refuses every receipt.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        DateTime purchaseDate { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        /// <summary>Always throws: no receipt can be checked against a key.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("The receipt signature cannot be verified.");
        }
    }
}
