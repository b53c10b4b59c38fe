using Library;
using System;

namespace License
{
    /// <summary>
    /// license component defines time flags
    /// </summary>
    public abstract class TimeLicComponent : AppComponent
    {
    }
    public class TimeBoxedLic : TimeLicComponent
    {
        int _licPeriod;
        DateTime _installDate;

        public TimeBoxedLic()
        {
            _licPeriod = 0;
        }
        public TimeBoxedLic(int licPeriod)
        {
            _licPeriod = licPeriod;

        }

        public override string ToString()
        {
            return ExpirationDate().ToString("dd-MM-yyyy");
        }

        public DateTime ExpirationDate()
        {
            return _installDate + new TimeSpan(_licPeriod, 0, 0, 0);
        }
        /// <summary>
        /// time_boxed license is 4 hex digits.     C###
        /// where C is a random char > 9 (A-F),
        /// so it is not taken for an unlimited license,
        /// and ### is the license period in days
        /// 
        /// </summary>
        /// <returns></returns>
        public override string GetHash()
        {
            return (UIMath.DecToHex(new Random().Next(10, 16), 1) + _licPeriod.ToString("X3"));

        }

        public TimeSpan getLicensePeriod()
        {
            return new TimeSpan(_licPeriod, 0, 0, 0);
        }

        public void SetInstalationDate(DateTime dt)
        {
            _installDate = dt;
        }
    }

    public class UnlimitedLic : TimeLicComponent
    {
        public override string GetHash()
        {
            return (UIMath.DecToHex(new Random().Next(1, 9), 1) + Randomize.calHex(4095));
        }

        public override string ToString()
        {
            return "---";
        }
    }
}
