using System;
using System.Security.Cryptography;
using System.Text;

namespace Valvador
{
	/// <summary>
	/// Symmetric encryption of short texts (the sign-in body and the secret it answers with).
	/// </summary>
	public static class Cipher
	{
		public enum CipherType
		{
			/// <summary>
			/// AES with a 256-bit key (the SHA-256 of the key text), CBC, a random IV put before the
			/// cipher text, all in URL-safe Base64 without padding.
			/// </summary>
			AESRijndael256Base64URL,
		}

		/// <summary>
		/// Encrypts text with the key held by the environment variable keyName names (a
		/// placeholder such as "&lt;AES_KEY&gt;" names AES_KEY). No key is kept anywhere else: without
		/// the variable this throws.
		/// </summary>
		public static string EncryptWithEnvironmentKey(string keyName, CipherType type, string text)
		{
			string name = keyName.Trim('<', '>');
			string key = Environment.GetEnvironmentVariable(name);
			if (string.IsNullOrEmpty(key))
				throw new InvalidOperationException("no encryption key in the environment variable " + name);
			return Encrypt(text, type, key);
		}

		public static string Encrypt(string text, CipherType type, string key)
		{
			using (Aes aes = Create(key)) {
				aes.GenerateIV();
				byte[] plain = Encoding.UTF8.GetBytes(text);
				byte[] body = aes.EncryptCbc(plain, aes.IV);
				byte[] all = new byte[aes.IV.Length + body.Length];
				aes.IV.CopyTo(all, 0);
				body.CopyTo(all, aes.IV.Length);
				return Convert.ToBase64String(all).TrimEnd('=').Replace('+', '-').Replace('/', '_');
			}
		}

		public static string Decrypt(string text, CipherType type, string key)
		{
			string b64 = text.Replace('-', '+').Replace('_', '/');
			b64 += new string('=', (4 - b64.Length % 4) % 4);
			byte[] all = Convert.FromBase64String(b64);
			using (Aes aes = Create(key)) {
				byte[] iv = new byte[16];
				Array.Copy(all, iv, 16);
				byte[] body = new byte[all.Length - 16];
				Array.Copy(all, 16, body, 0, body.Length);
				return Encoding.UTF8.GetString(aes.DecryptCbc(body, iv));
			}
		}

		static Aes Create(string key)
		{
			Aes aes = Aes.Create();
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
			return aes;
		}
	}
}
