/*
 * Builds a random string of letters in one case by drawing one uniform double per character and
 * mapping it onto the 26 letters that start at 'a' or 'A'.
 */
using System;
using System.Text;

namespace SolriNix.FrameworkExtensions
{
   public static class RandomExtensions
   {
	  public static string RandomString(this Random    random,
										int            size,
										bool           lowerCase)
	  {
		 // https://stackoverflow.com/questions/1344221/how-can-i-generate-random-alphanumeric-strings
		 int start = lowerCase ? 'a' : 'A';
		 StringBuilder builder = new StringBuilder(size);
		 for (int i = 0; i < size; i++)
		 {
			// NextDouble stays below 1, so the floored value runs from start to start + 25; e.g.
			// 0.5 with 'a' (97) gives 110, which is 'n'.
			char ch = Convert.ToChar(Convert.ToInt32(Math.Floor(random.NextDouble() * 26 + start)));
			builder.Append(ch);
		 }
		 return builder.ToString();
	  }
   }
}
