/*
 * Unity IAP's receipt obfuscator writes this class with the Google Play public key. The generated
 * key is not part of this build: Data() is empty.
 */
public class GooglePlayTangle
{
    public static byte[] Data()
    {
        return new byte[0];
    }
}
