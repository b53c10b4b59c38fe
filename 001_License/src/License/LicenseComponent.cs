namespace License
{
    /// <summary>
    /// license type is first letter
    /// of activation code
    /// </summary>
    public abstract class LicTypes : AppComponent
    {
    }
    /// <summary>
    /// LIC: K
    /// </summary>
    public class LicCommercial : LicTypes
    {

        public override string GetHash()
        {
            return "K";
        }

    }

    /// <summary>
    /// LIC: R
    /// </summary>
    public class LicReseller : LicTypes
    {

        public override string GetHash()
        {
            return "R";
        }


    }

    /// <summary>
    /// LIC: E
    /// </summary>
    public class LicEdu : LicTypes
    {
        public override string GetHash()
        {
            return "E";
        }


    }


    /// <summary>
    /// LIC: C
    /// </summary>
    public class LicTime : LicTypes
    {
        int _licPeriod;
        public LicTime()
        {
            _licPeriod = 0;
        }
        public LicTime(int licPeriod)
        {
            _licPeriod = licPeriod;
        }

        public override string GetHash()
        {
            return "C";
        }

    }


    /// <summary>
    /// LIC: T
    /// </summary>
    public class LicTest : LicTypes
    {

        public override string GetHash()
        {
            return "T";
        }

    }
    public class LicUnknown : LicTypes
    { }
}
