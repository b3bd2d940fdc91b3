using System;
using System.Text;

/// <summary>
/// Encodes the purchase developer payload: Base64 of the UTF-8 text, undone by Decrypt.
/// </summary>
public static class DataEncryptor
{
    public static string Encrypt(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public static string Decrypt(string text)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(text));
    }
}
