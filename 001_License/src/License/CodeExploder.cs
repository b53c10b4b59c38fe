using System.Linq;

namespace License
{
    /// <summary>
    /// will transform string code into exploaded version of string code
    /// 
    /// will explode and return apka component from code
    /// 
    /// </summary>
    public static class CodeExploder
    {
        /// <summary>
        /// will return app componen from code 
        ///  
        ///  license code is string, e.g
        /// 
        ///  [seed]-[time]-[activation]-[checksum]
        /// 
        ///  seed        ; seed of the code
        ///  time        ; time hash, starts with a digit for unlimited license,
        ///                or with A-F for time boxed license followed by period in days
        ///  activation  ; license type letter, application letter,
        ///                two chars of version and optional module
        ///  checksum    ; calculated hash of license code
        /// 
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static Apka GetApp(this Code code)
        {
            CodeExploded exploded = new CodeExploded(code);
            return exploded.GetApp();
        }
    }
}
