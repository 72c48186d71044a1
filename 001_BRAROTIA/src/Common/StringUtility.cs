using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace BRAROTIA.Common
{
	public static class StringUtility
	{
		/// <summary>
		/// Symmetric encryption key
		/// </summary>
		private static string _saltKey = "SALT_KEY_PLACEHOLDER";

		/// <summary>
		/// Author should set this string before using Encrypt and Decrypt
		/// Same key should be used for both encryption and decryption
		/// </summary>
		public static string SaltKey
		{
			// Used as the PBKDF2 salt in both Encrypt and Decrypt. It must be at least 8 ASCII
			// characters, or Rfc2898DeriveBytes throws. Changing it makes older ciphertext
			// undecryptable.
			get { return StringUtility._saltKey; }
			set { StringUtility._saltKey = value; }
		}

		/// <summary>
		/// Symmetric encryption key
		/// </summary>
		private static string _viKey = "IV_PLACEHOLDER16";

		/// <summary>
		/// Author should set this string before using Encrypt and Decrypt
		/// Same key should be used for both encryption and decryption
		/// </summary>
		public static string VIKey
		{
			// Used as the CBC IV. The default Rijndael block is 128 bits, so this must be exactly
			// 16 ASCII characters.
			get { return StringUtility._viKey; }
			set { StringUtility._viKey = value; }
		}

		/// <summary>
		/// Removes the JSON nulls from an input string.
		/// </summary>
		/// <param name="str">The string.</param>
		/// <returns>A string after removing null elements from a JSON string.</returns>
		public static string RemoveJsonNulls(this string str)
		{
			// Null or empty input returns null, not the input.
			if (!String.IsNullOrEmpty(str))
			{
				var regNull = new Regex(UtilityRegExp.JsonNullRegEx);
				string s = regNull.Replace(str, string.Empty);
				regNull = new Regex(UtilityRegExp.JsonNullArrayRegEx);
				s = regNull.Replace(s, "[]");
				// Removing a member can leave a comma right before "}", and this step closes it
				// up. It must therefore run after the null removal.
				s = s.Replace(",}", "}");
				return s;
			}

			return null;
		}

		/// <summary>
		/// Encrypts the specified plain text.
		/// </summary>
		/// <param name="plainText">The plain text.</param>
		/// <param name="hashKey">The hash key.</param>
		/// <returns>The Encrypted String.</returns>
		public static string Encrypt(this string plainText, string hashKey)
		{
			byte[] plainTextInBytes = Encoding.UTF8.GetBytes(plainText);

			// Default PBKDF2 iterations yield 32 bytes, which gives a 256-bit key. Decrypt must
			// use the same hashKey and SaltKey.
			byte[] symmetricKeyBytes = new Rfc2898DeriveBytes(hashKey, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(32);

			// Zero padding rounds the length up to whole 16-byte blocks: 20 bytes become 32, which
			// is 44 Base64 characters.
			RijndaelManaged symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };

			ICryptoTransform encryptor = symmetricKey.CreateEncryptor(symmetricKeyBytes, Encoding.ASCII.GetBytes(VIKey));
			byte[] cipherTextBytes;

			using (MemoryStream ms = new MemoryStream())
			{
				using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
				{
					cs.Write(plainTextInBytes, 0, plainTextInBytes.Length);
					cs.FlushFinalBlock();
					// ToArray comes after FlushFinalBlock so that the last padded block is
					// included.
					cipherTextBytes = ms.ToArray();
					cs.Close();
				}

				ms.Close();
			}

			return Convert.ToBase64String(cipherTextBytes);
		}

		/// <summary>
		/// Decrypts the specified encrypted text.
		/// </summary>
		/// <param name="encryptedText">The encrypted text.</param>
		/// <param name="hashKey">The hash key.</param>
		/// <returns>The Decrypted String.</returns>
		public static string Decrypt(this string encryptedText, string hashKey)
		{
			byte[] cipherTextBytes = Convert.FromBase64String(encryptedText);
			byte[] symmetricKeyBytes = new Rfc2898DeriveBytes(hashKey, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(32);

			RijndaelManaged symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.None };
			ICryptoTransform decryptor = symmetricKey.CreateDecryptor(symmetricKeyBytes, Encoding.ASCII.GetBytes(VIKey));

			MemoryStream ms = new MemoryStream(cipherTextBytes);
			CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
			byte[] plainTextBytes = new byte[cipherTextBytes.Length];

			int decryptedByteCount = cs.Read(plainTextBytes, 0, plainTextBytes.Length);
			ms.Close();
			cs.Close();

			// The zero padding bytes survive decryption and are trimmed here. Any trailing "\0"
			// that was in the plaintext is lost as well.
			return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
		}

		/// <summary>
		/// Method to Append a String to a stream
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="value"></param>
		public static void AppendString(this Stream stream, string value)
		{
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] strbytes = encoding.GetBytes(value);
			stream.Write(strbytes, 0, strbytes.Length);
		}

		/// <summary>
		/// Method to Get SHA1 hash of plain text
		/// </summary>
		/// <param name="sha1String"></param>
		/// <returns></returns>
		public static string Sha1(this string sha1String)
		{
			// Each char keeps only its low 8 bits, so 'é' (U+00E9) becomes 0xE9. Each of the 20
			// digest bytes becomes one char, not hex.
			byte[] message = new byte[sha1String.Length];
			for (int i = 0; i < sha1String.Length; i++)
			{
				message[i] = (byte)sha1String[i];
			}

			byte[] result;
			SHA1 sha = new SHA1CryptoServiceProvider();
			result = sha.ComputeHash(message);
			StringBuilder sb = new StringBuilder(20);
			foreach (byte b in result)
			{
				sb.Append((char)b);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Encodes a String with Base 64
		/// </summary>
		/// <param name="plainText">string to be converted to Base64</param>
		/// <returns>A string Base64 encoded</returns>
		public static string Base64Encode(this string plainText)
		{
			// Chars are truncated to one byte, while Base64Decode reads UTF-8, so only ASCII text
			// round-trips.
			byte[] encbuff = new byte[plainText.Length];
			for (int i = 0; i < plainText.Length; i++)
			{
				encbuff[i] = (byte)plainText[i];
			}
			return Convert.ToBase64String(encbuff);
		}

		/// <summary>
		/// Method to Decodes a String with Base64
		/// </summary>
		/// <param name="base64EncodedData">string to be converted from Base64 to unencoded string.</param>
		/// <returns>Returns a unencoded string.</returns>
		public static string Base64Decode(this string base64EncodedData)
		{
			var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
			return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
		}

		/// <summary>
		/// Method to convert Base64 to byte array
		/// </summary>
		/// <param name="base64EncodedData">The Base64 encoded data.</param>
		/// <returns>Returns byte array from Base64.</returns>
		public static byte[] Base64DecodeBytes(this string base64EncodedData)
		{
			return Convert.FromBase64String(base64EncodedData);
		}

		/// <summary>
		/// Method to Decodes a String from HS wide string conversion method.
		/// </summary>
		/// <param name="value">string to be converted to Unicode Format</param>
		/// <returns>Returns Unicode string.</returns>
		public static string DecodeHSString(this string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return "";
			}

			// Only values that start with a quote or contain a backslash are decoded; all others
			// return unchanged.
			if ((value[0] == '"') || (value.IndexOf('\\') != -1))
			{
				StringBuilder str = new StringBuilder();
				int start = 0;
				int i = 0;
				bool quoted = false;

				if (value[0] == '"')
				{
					start = 1;
					i = 1;
					quoted = true;
				}

				while ((i < value.Length))
				{
					// Inside quotes, an unescaped quote is allowed only as the last character. An
					// escaped quote never gets here because it is skipped below.
					if (((quoted && (value[i] == '"')) && (i < (value.Length - 1))))
					{
						throw new FormatException("Wrong Escaped String Format " + value);
					}

					// The closing quote ends the scan and is left out of the final append. A
					// missing closing quote is not an error; the rest is kept.
					if (quoted && (value[i] == '"') && (i == value.Length - 1))
					{
						break;
					}

					if (value[i] == '\\')
					{
						str.Append(value.Substring(start, i - start));
						// A trailing lone backslash throws. Otherwise the next char is kept
						// literally and skipped, so it is never read as a quote or an escape.
						if ((i + 1) < value.Length)
						{
							str.Append(value.Substring(i + 1, 1));
							i++;
							start = i + 1;
						}
						else
						{
							throw new FormatException("Wrong Escaped String Format " + value);
						}
					}

					i++;
				}

				// Appends whatever follows the last escape.
				str.Append(value.Substring(start, i - start));
				return str.ToString();
			}

			return value;
		}

		/// <summary>
		/// Method to Encodes a String for Proprietary HS wide string conversion method.
		/// </summary>
		/// <param name="value">string to be converted to Proprietary Format</param>
		/// <returns>Returns a Proprietary string.</returns>
		public static string EncodeHSString(this string value)
		{
			// Null gives "", and an empty string stays empty and unquoted.
			if (value == null)
			{
				return "";
			}

			// Any of " \ , : ; # > forces quoting, but only " # \ ; , are escaped. So a:b becomes
			// "a:b" and a,b becomes "a\,b", and DecodeHSString reverses both.
			if (((((value.IndexOf('"') != -1) || (value.IndexOf('\\') != -1)) || (value.IndexOf(',') != -1)) || (value.IndexOf(':') != -1)) || (value.IndexOf(';') != -1) || (value.IndexOf('#') != -1) || (value.IndexOf('>') != -1))
			{
				int start = 0;
				StringBuilder str = new StringBuilder();
				int i;
				str.Append("\"");

				for (i = 0; i < value.Length; i++)
				{
					if (((value[i] == '"') || (value[i] == '#')) || ((value[i] == '\\') || (value[i] == ';') || (value[i] == ',')))
					{
						str.Append(value.Substring(start, i - start));
						str.Append(@"\" + value.Substring(i, 1));
						start = i + 1;
					}
				}

				str.Append(value.Substring(start, i - start));
				str.Append("\"");
				return str.ToString();
			}

			return value;
		}
	}
}
