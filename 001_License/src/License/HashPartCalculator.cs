/*
 * Computes the four-digit checksum of a license code from its seed, time and activation parts.
 * They come either from a code string or from the hashes of a list of components.
 */
using System;
using System.Collections;

namespace License
{
    public class HashPartCalculator : AppComponent
    {
        public Library.Logger _log;

        string seed;
        string time_hash;
        string lic_hash;

        /// <summary>
        /// Uses the hash at index 0 as the seed and index 2 as the time, and joins the hashes from
        /// index 4 onward into the activation part; indices 1 and 3 are skipped.
        /// </summary>
        public HashPartCalculator(ArrayList subcalculators)
        {
            seed = ((AppComponent)subcalculators[0]).GetHash();
            time_hash = ((AppComponent)subcalculators[2]).GetHash();
            for (int i = 4; i < subcalculators.Count; i++)
            {
                lic_hash += ((AppComponent)subcalculators[i]).GetHash();
            }
        }
        /// <summary>
        /// The fields are set only when there are exactly four parts; otherwise they stay null.
        /// </summary>
        public HashPartCalculator(string code)
        {
            string[] parts = code.Split(Code.SEPARATOR.ToCharArray());
            if (parts.Length == 4)
            {
                seed = parts[0];
                time_hash = parts[1];
                lic_hash = parts[2];
            }
        }
        /// <summary>
        /// e.g. seed "1A2B" and time "3FFF" give hex 1A2B3FFF = 439042047; activation "KD18" gives
        /// divider 18 + 68*100 + 75*10000 = 756818; the quotient is 580.1157..., so the fraction
        /// times 10000, floored, is 1157 and the result is "1157".
        /// </summary>
        public override string GetHash()
        {
            Int64 seedTime = Convert.ToInt64(seed + time_hash, 16);

            // The hex conversion above runs first, so a bad seed or time throws before this check;
            // fewer than three activation characters give an empty checksum.
            if (lic_hash.Length < 3)
            {
                return "";
            }
            int firstToDiv = lic_hash[0];
            int SecondToDiv = lic_hash[1];
            // The characters' numeric codes are weighted, e.g. 'K' is 75 and 'D' is 68.
            double divider = Convert.ToInt32(lic_hash.Substring(2, 2)) + (SecondToDiv * 100) + (firstToDiv * 10000);
            double dividingResults = seedTime / divider;
            double zero_one = Math.Floor((dividingResults - Math.Floor(dividingResults)) * 10000);
            // The value is already floored, so the format pads it to four digits, e.g. 42 becomes
            // "0042", and the IndexOf/Substring step then returns those four digits.
            string result = String.Format("{0:0000}", zero_one).Replace(",", ".");
            result = result.Substring(result.IndexOf(".") +1, 4);
            return result;
        }
    }
}
