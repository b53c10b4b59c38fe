using System;

namespace Library
{
    public class AngleConverter
    {
        /// <summary>
        ///  Convert degrees to Radians
        /// </summary>
        /// <param name="degrees">An angle in degrees </param>
        /// <returns>The angle expressed in radians</returns>
        public static double Deg2Rad(double degrees)
        {
            return degrees * (Math.PI / 180);
        }
        /// <summary>
        ///  Convert radians to Degrees
        /// </summary>
        /// <param name="radians">An angle in radians</param>
        /// <returns>The angle expressed in degrees</returns>
        public static double Rad2Deg(double radians)
        {
            return radians * (180 / Math.PI);
        }

    }
}
