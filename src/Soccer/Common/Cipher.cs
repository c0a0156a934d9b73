using System;
using System.Security.Cryptography;
using System.Text;

namespace Soccer.Common
{
	/// <summary>
	/// 通信の暗号化(Rijndael 128bitブロック)と署名検証. 定数は CipherData が持つ
	/// </summary>
	public class Cipher : CipherData
	{
		/// <summary>
		/// data を key, iv で暗号化し base64 で返す
		/// </summary>
		public static string EncryptRJ128Byte(string key, string iv, byte[] data)
		{
			using (Aes aes = CreateAes(key, iv))
			{
				return Convert.ToBase64String(aes.EncryptCbc(data, aes.IV));
			}
		}

		/// <summary>
		/// base64 の text を key, iv で復号する. 鍵が違えば例外
		/// </summary>
		public static byte[] DecryptRJ128Byte(string key, string iv, string text)
		{
			using (Aes aes = CreateAes(key, iv))
			{
				return aes.DecryptCbc(Convert.FromBase64String(text), aes.IV);
			}
		}

		/// <summary>
		/// サーバーの署名(base64, RSA SHA256)を公開鍵で検証する
		/// </summary>
		public static bool verify(string message, string signature)
		{
			using (RSA rsa = RSA.Create())
			{
				rsa.ImportFromPem(PUBLIC_KEY_STRING);
				return rsa.VerifyData(Encoding.UTF8.GetBytes(message), Convert.FromBase64String(signature), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			}
		}

		private static Aes CreateAes(string key, string iv)
		{
			Aes aes = Aes.Create();
			aes.Key = Encoding.UTF8.GetBytes(key);
			aes.IV = Encoding.UTF8.GetBytes(iv);
			return aes;
		}
	}
}
