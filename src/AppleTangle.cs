/*
 * Unity IAP's receipt obfuscator writes this class with Apple's root certificate. The generated
 * key is not part of this build: Data() is empty.
 */
public class AppleTangle
{
    public static byte[] Data()
    {
        return new byte[0];
    }
}
