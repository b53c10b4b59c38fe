using System.Globalization;

namespace Library
{
    public static class UIS_String
    {
        /// <summary>
        /// real to string: given decimal separator and number of digits, no grouping
        /// </summary>
        public static string Rtos(double value, string decimalSeparator, int digits)
        {
            NumberFormatInfo nfi = new NumberFormatInfo() { NumberDecimalSeparator = decimalSeparator, NumberGroupSeparator = "" };
            return value.ToString("F" + digits, nfi);
        }
    }
}
