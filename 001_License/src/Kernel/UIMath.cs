using System;

namespace Library
{
    public static class UIMath
    {
        public static long HexToDec(string hex)
        {
            return Convert.ToInt64(hex, 16);
        }

        /// <summary>
        /// value as hex string padded with zeros to given number of digits
        /// </summary>
        public static string DecToHex(int value, int digits)
        {
            return value.ToString("X" + digits);
        }
    }

    public static class Randomize
    {
        static Random _random = new Random();

        /// <summary>
        /// random number from 0 to max written in hex, as many digits as max has
        /// </summary>
        public static string calHex(int max)
        {
            return UIMath.DecToHex(_random.Next(max + 1), max.ToString("X").Length);
        }
    }
}
