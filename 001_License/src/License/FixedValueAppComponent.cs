/*
 * An AppComponent whose hash is a stored string, empty by default; the decoder uses it for the
 * seed, the checksum and parts it cannot match.
 */
namespace License
{
    public class FixedValueAppComponent : AppComponent
    {
        string _val;
        public FixedValueAppComponent()
        {
            _val = "";
        }
        public FixedValueAppComponent(string val)
        {
            _val = val;
        }

        public override string GetHash()
        {
            return _val;
        }
    }
}
