/*
 * Gives each application version a two-character hash from its year, the last two digits
 * zero-padded, while ToString returns the whole year. Each subclass only fixes Year, so the hash
 * rule lives in this one place.
 */
namespace License
{
    /// <summary>
    /// version of an application,
    /// two chars of activation code: last two digits of the year
    /// </summary>
    public abstract class AppVer : AppComponent
    {
        protected abstract int Year { get; }

        public override string ToString()
        {
            return Year.ToString();
        }

        public override string GetHash()
        {
            // The modulo keeps two digits and the format pads them: 2026 gives "26", and 2105
            // would give "05".
            return (Year % 100).ToString("00");
        }
    }

    public class Ver2018 : AppVer { protected override int Year => 2018; }
    public class Ver2019 : AppVer { protected override int Year => 2019; }
    public class Ver2020 : AppVer { protected override int Year => 2020; }
    public class Ver2021 : AppVer { protected override int Year => 2021; }
    public class Ver2022 : AppVer { protected override int Year => 2022; }
    public class Ver2023 : AppVer { protected override int Year => 2023; }
    public class Ver2024 : AppVer { protected override int Year => 2024; }
    public class Ver2025 : AppVer { protected override int Year => 2025; }
    public class Ver2026 : AppVer { protected override int Year => 2026; }
}
