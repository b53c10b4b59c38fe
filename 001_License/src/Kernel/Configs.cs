/*
 * A list of Config entries; Get returns a new list of the entries whose Name equals the header,
 * ignoring case, or an empty list when none match.
 */
using System.Collections.Generic;
using System.Linq;

namespace Library
{
    public class Configs : List<Config>
    {
        public Configs()
        {

        }
        public Configs(List<Config> cfgs)
        {
            foreach (Config cfg in cfgs)
            {
                this.Add(cfg);
            }
        }
        public Configs Get(string header)
        {
            return new Configs(this.Where(m => string.Compare(m.Name, header, true) == 0).ToList());
        }
    }
}
