// Stand-in for cn.com.chinabank.CBSecurity.MD5Util, the one-class helper that ChinaBank (网银在线)
// gave its merchants (not served by any package here): real MD5, as the gateway signs with it.
using System;
using System.Security.Cryptography;
using System.Text;

namespace cn.com.chinabank.CBSecurity
{
	public class MD5Util
	{
		/// <summary>The upper-case hex MD5 of str (UTF-8).</summary>
		public static string getMD5(string str)
		{
			byte[] hash = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(str));
			StringBuilder hex = new StringBuilder();
			foreach (byte b in hash)
				hex.Append(b.ToString("X2"));
			return hex.ToString();
		}

		/// <summary>Whether md5 is the MD5 of str (hex digits in either case).</summary>
		public static bool verifyMD5(string str, string md5)
		{
			return md5 != null && string.Equals(getMD5(str), md5.Trim(), StringComparison.OrdinalIgnoreCase);
		}
	}
}
