/*
 * DES decryption of the fields that the game server sends encrypted: the cipher text is Base64,
 * encrypted with DES in ECB mode and PKCS7 padding under the 8-byte key below; the plain text is
 * UTF-8. A text that is not valid Base64 or not encrypted with this key throws.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class DESEncrypt
{
    private const string Key = "wGm7#kQ2";

    public static string DesDecryptECB(string cipherText)
    {
        byte[] input = Convert.FromBase64String(cipherText);
        using (DES des = DES.Create())
        {
            des.Key = Encoding.ASCII.GetBytes(Key);
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.PKCS7;
            using (ICryptoTransform decryptor = des.CreateDecryptor())
            {
                byte[] output = decryptor.TransformFinalBlock(input, 0, input.Length);
                return Encoding.UTF8.GetString(output);
            }
        }
    }
}
