using System;
using System.Text.RegularExpressions;

namespace MeltaRo.Utility
{
	/// <summary>
	/// Checks form input against a pattern.
	/// </summary>
	public class SimplexRegex
	{
		public static bool IsMatch(string input, string pattern)
		{
			return input != null && Regex.IsMatch(input, pattern);
		}
	}
}
