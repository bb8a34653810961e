// Stand-in for the RandomExtensions library (not served here): random floats in a range and random words.
using System;

namespace RandomExtensions
{
    public static class RandomExt
    {
        public static float NextFloat(this Random random, float min, float max) =>
            min + (float)random.NextDouble() * (max - min);

        /// <summary>A word of lowercase letters, between minLength and maxLength long.</summary>
        public static string NextWord(this Random random, int minLength, int maxLength)
        {
            var letters = new char[random.Next(minLength, maxLength + 1)];
            for (var i = 0; i < letters.Length; i++)
            {
                letters[i] = (char)('a' + random.Next(26));
            }
            return new string(letters);
        }
    }
}
