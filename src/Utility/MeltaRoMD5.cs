using System;
using System.Security.Cryptography;
using System.Text;

namespace MeltaRo.Utility
{
	public class MeltaRoMD5
	{
		/// <summary>
		/// The lower-case hex MD5 of s (UTF-8): 32 digits, or with len 16 its middle 16 digits.
		/// </summary>
		public string MD5Encrypt(string s, int len)
		{
			byte[] hash = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(s));
			StringBuilder hex = new StringBuilder();
			foreach (byte b in hash)
				hex.Append(b.ToString("x2"));
			if (len == 16)
				return hex.ToString().Substring(8, 16);
			return hex.ToString();
		}
	}
}
