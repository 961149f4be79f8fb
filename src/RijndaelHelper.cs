using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
	/// A class that provides static methods to encrypt and decrypt byte arrays.
	/// </summary>
	internal sealed class RijndaelHelper
	{
		/// <summary>
		/// Encrypts a text with a password; key and initialization vector are derived from the password.
		/// </summary>
		/// <returns>The encrypted text as base64.</returns>
		public static string Encrypt(string Text, string Password)
		{
			Rfc2898DeriveBytes Derived = new Rfc2898DeriveBytes(Password, Encoding.UTF8.GetBytes(Password.PadRight(8)), 1000);
			return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(Text), Derived.GetBytes(32), Derived.GetBytes(16)));
		}
		/// <summary>
		/// Decrypts a base64 text that Encrypt made with the same password.
		/// </summary>
		public static string Decrypt(string Text, string Password)
		{
			Rfc2898DeriveBytes Derived = new Rfc2898DeriveBytes(Password, Encoding.UTF8.GetBytes(Password.PadRight(8)), 1000);
			return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(Text), Derived.GetBytes(32), Derived.GetBytes(16)));
		}
		/// <summary>
		/// Encrypts data using the Rijndael symmetric key encryption algorithm.
		/// </summary>
		/// <param name="Data">Byte array to encrypt.</param>
		/// <param name="PassBytes">Byte array containing the desired encryption password bytes.</param>
		/// <param name="InitVectorBytes">Byte array containing the desired encryption initialization vector (keep the same as with decryption).</param>
		/// <returns>Byte array containing the encrypted data.</returns>
		private static byte[] Encrypt(byte[] Data, byte[] PassBytes, byte[] InitVectorBytes)
        {
            Rijndael RijndaelCipher = Rijndael.Create();
            MemoryStream MemStream = new MemoryStream();

            RijndaelCipher.Key = PassBytes;
			RijndaelCipher.IV = InitVectorBytes;

            CryptoStream CryptStream = new CryptoStream(MemStream, RijndaelCipher.CreateEncryptor(), CryptoStreamMode.Write);

            CryptStream.Write(Data, 0, Data.Length);
            CryptStream.Close();

            return MemStream.ToArray();
        }
		/// <summary>
		/// Decrypts data using the Rijndael symmetric key encryption algorithm.
		/// </summary>
		/// <param name="Data">Byte array of data to decrypt.</param>
		/// <param name="PassBytes">Byte array containing the desired encryption password bytes.</param>
		/// <param name="InitVectorBytes">Byte array containing the desired encryption initialization vector (keep the same as with encryption).</param>
		/// <returns>Byte array containing the decrypted data.</returns>
		private static byte[] Decrypt(byte[] Data, byte[] PassBytes, byte[] InitVectorBytes)
        {
            Rijndael RijndaelCipher = Rijndael.Create();
            MemoryStream MemStream = new MemoryStream();

            RijndaelCipher.Key = PassBytes;
			RijndaelCipher.IV = InitVectorBytes;

            CryptoStream CryptStream = new CryptoStream(MemStream, RijndaelCipher.CreateDecryptor(), CryptoStreamMode.Write);

            CryptStream.Write(Data, 0, Data.Length);
            CryptStream.Close();
            
            return MemStream.ToArray();
        }
	}
