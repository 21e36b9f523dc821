/*
 * Encrypts and decrypts strings with Rijndael using a 256-bit key setting, 128-bit blocks, CBC
 * mode, PKCS7 padding and a 16-byte zero IV. Text is handled as UTF-8 and ciphertext as Base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Security
{
	public class AES
	{
		public static string AESEncrypt256(string Input, string key)
		{
			RijndaelManaged rijndael = new RijndaelManaged();
			rijndael.KeySize = 256;
			rijndael.BlockSize = 128;
			rijndael.Mode = CipherMode.CBC;
			rijndael.Padding = PaddingMode.PKCS7;
			// The key is the UTF-8 bytes of the string, so it must encode to a length Rijndael
			// accepts, such as 32 bytes; otherwise this setter throws and no result is returned.
			rijndael.Key = Encoding.UTF8.GetBytes(key);
			rijndael.IV = new byte[16];
			ICryptoTransform transform = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);
			byte[] result = null;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write))
				{
					byte[] bytes = Encoding.UTF8.GetBytes(Input);
					cryptoStream.Write(bytes, 0, bytes.Length);
				}
				// ToArray runs only after the CryptoStream is disposed, because disposal writes
				// the final padded block.
				result = memoryStream.ToArray();
			}
			return Convert.ToBase64String(result);
		}

		public static string AESDecrypt256(string Input, string key)
		{
			RijndaelManaged rijndael = new RijndaelManaged();
			rijndael.KeySize = 256;
			rijndael.BlockSize = 128;
			rijndael.Mode = CipherMode.CBC;
			rijndael.Padding = PaddingMode.PKCS7;
			rijndael.Key = Encoding.UTF8.GetBytes(key);
			rijndael.IV = new byte[16];
			ICryptoTransform transform = rijndael.CreateDecryptor();
			byte[] result = null;
			try
			{
				using (MemoryStream memoryStream = new MemoryStream())
				{
					using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write))
					{
						// Invalid Base64, a wrong key or bad padding throw inside this try and
						// make the method return an empty string.
						byte[] encrypted = Convert.FromBase64String(Input);
						cryptoStream.Write(encrypted, 0, encrypted.Length);
					}
					result = memoryStream.ToArray();
				}
			}
			catch (Exception)
			{
				return string.Empty;
			}
			return Encoding.UTF8.GetString(result);
		}
	}
}
