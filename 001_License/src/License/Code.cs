/*
 * Wraps a license code string with spaces and tabs removed, and checks its basic dash-separated
 * shape.
 */
using System;

namespace License
{
    public class Code
    {
        protected string _code;
        public static string SEPARATOR = "-";

        public Code()
        {
            _code = "";
        }
        public Code(Code code)
        {
            _code = code._code;
        }
        public Code(string code)
        {
            _code = code;
            // Removing whitespace here means every later split works on compact parts; a null
            // string would throw at this point.
            _code = _code.Replace(" ", "");
            _code = _code.Replace("\t", "");
        }

        public override string ToString()
        {
            return _code;
        }
        public virtual bool IsValid()
        {
            if (_code.Length == 0)
            {
                return false;
            }

            // At least four parts are needed, e.g. "1A2B-3FFF-KD18-1157" splits into four and
            // passes; more parts also pass this check.
            if (_code.Split(SEPARATOR.ToCharArray()).Length < 4)
            {
                return false;
            }

            return true;
        }
    }
}
