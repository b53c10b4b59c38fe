/*
 * Decodes a license code of the form seed-time-activation-checksum into a list of AppComponent
 * parts and validates it. explode splits the code on the separator and fills _elems in a fixed
 * order: seed, time component, license type, application, version, an optional module, then
 * checksum, and GetApp reads parts by those positions. GetLicType and GetTime explode on first use
 * and then scan for the first element of the wanted type, while GetApp explodes again on every
 * call. IsValid adds a checksum check by HashPartCalculator to the base shape check, and Validate
 * turns failures into exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Library;

namespace License
{
    public class CodeExploded : Code
    {
        /// <summary>
        /// Decoded parts in the order explode adds them; null until the first lookup.
        /// </summary>
        List<AppComponent> _elems;

        public CodeExploded(string theCode) : base(theCode)
        {
        }
        public CodeExploded(Code theCode) : base(theCode)
        {

        }

        public LicTypes GetLicType()
        {
            if (_elems == null)
            {
                explode();
            }

            // Returns the first LicTypes in list order, which is the part decoded from the first
            // activation character.
            foreach(var e in _elems)
            {
                if(e is LicTypes)
                {
                    return (LicTypes)e;
                }
            }
            // Reached when no element is a LicTypes.
            return new LicUnknown();
        }

        public TimeLicComponent GetTime()
        {
            if (_elems == null)
            {
                explode();
            }

            foreach (var e in _elems)
            {
                if (e is TimeLicComponent)
                {
                    return (TimeLicComponent)e;
                }
            }
            // With no time part decoded, the license is treated as unlimited.
            return new UnlimitedLic();
        }

        private void explode()
        {
            // The list is rebuilt from scratch, so a repeated call replaces earlier results.
            _elems = new List<AppComponent>();
            // e.g. "1A2B-3FFF-KD18-1157" gives seed "1A2B", time "3FFF", activation "KD18" and
            // checksum "1157".
            string[] results = _code.Split(SEPARATOR.ToCharArray());
            if (results.Length == 0)
            {
                return;
            }
            _elems.Add(new FixedValueAppComponent(results[0]));
            // The first character of the time part chooses between unlimited and time-boxed, e.g.
            // "3FFF" starts with '3' and gives UnlimitedLic.
            _elems.Add(encodeTimeLicense(results[1]));
            string activation_code = results[2];
            // Activation characters are read by position: for "KD18", 'K' is the license type
            // (LicCommercial), 'D' the application (ZWTraffic), and "18" the version pair.
            _elems.Add(explodeLicType((activation_code[0].ToString())));
            _elems.Add(explodeApplication((activation_code[1].ToString())));
            _elems.Add(explodeVersion((activation_code.Substring(2, 2))));
            //optional number of modules
            if (activation_code.Length > 4)
            {
                // Everything after the first four activation characters becomes one module part,
                // e.g. "KD18LT" yields a module hash "LT".
                _elems.Add(explodeModule(activation_code.Substring(4)));
            }
            // The checksum is added last, so its index is 5 without a module and 6 with one.
            _elems.Add(new FixedValueAppComponent(results[3]));
            
        }

        public Apka GetApp()
        {
            // Explodes again whatever the current state of _elems.
            explode();
            // Positions 3 and 4 hold the application and version, so a shorter list cannot be
            // read.
            if (_elems.Count < 5)
            {
                throw new Exception("invalid code");
            }
            // An unrecognized application letter decodes to a FixedValueAppComponent, which fails
            // this check and throws.
            if (!(_elems[3] is AppName))
            {
                throw new Exception("invalid code");
            }
            AppName appName = (AppName)_elems[3];
            // An unrecognized version pair is likewise kept as a FixedValueAppComponent and
            // rejected here.
            if (!(_elems[4] is AppVer))
            {
                throw new Exception("invalid code");
            }
            AppVer ver = (AppVer)_elems[4];
            Apka result = new Apka(appName, ver);
            if (_elems.Count() > 5)
            {
                // Index 5 holds the module when one was decoded and the checksum otherwise; only a
                // ModuleComponent replaces the default FullModule.
                if (_elems[5] is ModuleComponent)
                {
                    result.SetModule(_elems[5]);
                } 
            }
            return result;
        }
        public TimeLicComponent encodeTimeLicense(string hash)
        {
            // A leading digit means unlimited; otherwise the three characters after the first are
            // the period that TimeBoxedLic.GetHash writes as X3 hex, e.g. "A00F" gives 15 days.
            if (IsDigit(hash[0]))
            {
                return new UnlimitedLic();
            }
            return new TimeBoxedLic((int)UIMath.HexToDec(hash.Substring(1)));
        }

        bool IsDigit(char sign)
        {
            // Only '1' through '8' pass, so a time part starting with '0' or '9' is read as
            // time-boxed.
            if (sign > '0' && sign < '9')
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares the letter with each license class's GetHash in turn; an unmatched letter gives
        /// LicUnknown.
        /// </summary>
        AppComponent explodeLicType(string hash)
        {
            if (hash.Equals(new LicCommercial().GetHash()))
            {
                return new LicCommercial();
            }
            if (hash.Equals(new LicEdu().GetHash()))
            {
                return new LicEdu();
            }
            if (hash.Equals(new LicReseller().GetHash()))
            {
                return new LicReseller();
            }
            if (hash.Equals(new LicTest().GetHash()))
            {
                return new LicTest();
            }
            if (hash.Equals(new LicTime().GetHash()))
            {
                return new LicTime();
            }

            return new LicUnknown();
        }

        /// <summary>
        /// Maps the application letter the same way; no match returns an empty
        /// FixedValueAppComponent.
        /// </summary>
        AppComponent explodeApplication(string hash)
        {
            if (hash.Equals(new ZWTraffic().GetHash()))
            {
                return new ZWTraffic();
            }
            if (hash.Equals(new ZWTextile().GetHash()))
            {
                return new ZWTextile();
            }
            if (hash.Equals(new ZWNesting().GetHash()))
            {
                return new ZWNesting();
            }
            if (hash.Equals(new ZWToolbox().GetHash()))
            {
                return new ZWToolbox();
            }
            if (hash.Equals(new ZWMetric().GetHash()))
            {
                return new ZWMetric();
            }
            if (hash.Equals(new ZWGeo().GetHash()))
            {
                return new ZWGeo();
            }
            if (hash.Equals(new ZWDraft().GetHash()))
            {
                return new ZWDraft();
            }
            if (hash.Equals(new ZWDrill().GetHash()))
            {
                return new ZWDrill();
            }
            if (hash.Equals(new ZWBlocks().GetHash()))
            {
                return new ZWBlocks();
            }
            if(hash.Equals(new ZWBlockManager().GetHash()))
            {
                return new ZWBlockManager();
            }
            if(hash.Equals(new ZWGroupManager().GetHash()))
            {
                return new ZWGroupManager();
            }
            if(hash.Equals(new ZWBoostPack().GetHash()))
            {
                return new ZWBoostPack();
            }

            return new FixedValueAppComponent();
        }
        /// <summary>
        /// Compares the two-character version pair with each version class's hash; no match keeps
        /// the raw pair in a FixedValueAppComponent.
        /// </summary>
        AppComponent explodeVersion(string hash)
        {
            if (hash.Equals(new Ver2018().GetHash()))
            {
                return new Ver2018();
            }
            if (hash.Equals(new Ver2019().GetHash()))
            {
                return new Ver2019();
            }
            if (hash.Equals(new Ver2020().GetHash()))
            {
                return new Ver2020();
            }
            if (hash.Equals(new Ver2021().GetHash()))
            {
                return new Ver2021();
            }
            if (hash.Equals(new Ver2022().GetHash()))
            {
                return new Ver2022();
            }
            if (hash.Equals(new Ver2023().GetHash()))
            {
                return new Ver2023();
            }
            if (hash.Equals(new Ver2024().GetHash()))
            {
                return new Ver2024();
            }
            if (hash.Equals(new Ver2025().GetHash()))
            {
                return new Ver2025();
            }    
            if (hash.Equals(new Ver2026().GetHash()))
            {
                return new Ver2026();
            }  

            return new FixedValueAppComponent(hash);
        }

        /// <summary>
        /// The module text is kept as it is, without matching it against module classes.
        /// </summary>
        AppComponent explodeModule(string hash)
        {
            return new FixedValueAppComponent(hash);
        }

        public override bool IsValid()
        {
            if (base.IsValid() == false)
            {
                return false;
            }

            // The checksum is computed again from the seed, time and activation parts and must
            // equal the last part of the code.
            HashPartCalculator calculator = new HashPartCalculator(_code);
            string[] results = _code.Split(SEPARATOR.ToCharArray());

            if (calculator.GetHash() != results.Last())
            {
                return false;
            }
            return true;
        }
        public void Validate()
        {
            // An empty code gets its own error before the full check runs.
            if(_code.Length == 0)
            {
                throw new EmptyCodeError();
            }
            // Any failure of shape or checksum is reported as InvalidCodeError.
            if (!IsValid())
            {
                throw new InvalidCodeError();
            }
        }
    }
}
