/*
 * Presents a license code as an AppComponent and hands license type and time lookups to a
 * CodeExploded built from the string.
 */
namespace License
{
    /// <summary>
    /// defines license component
    /// </summary>
    public class CodeComponent : AppComponent
    {
        CodeExploded _code;

        public CodeComponent()
        {
            _code = new CodeExploded("");
        }
        public CodeComponent(string theCode)
        {
            _code = new CodeExploded(theCode);
        }


        public LicTypes GetLicType()
        {
            // Because this is CodeExploded's check, a code with a bad shape or checksum reports
            // LicUnknown instead of being decoded.
            if (!_code.IsValid())
            {
                return new LicUnknown();
            }

            return _code.GetLicType();
        }

        /// <summary>
        /// No validity check is made here before decoding.
        /// </summary>
        public TimeLicComponent GetTime()
        {
            return _code.GetTime();
        }

        public override string ToString()
        {
            return _code.ToString();
        }
    }
}
