namespace License
{
    /// <summary>
    /// Externds zwTraffic by aditional functionality
    /// </summary>
    public class ZWTrafficLT : AppComponent
    {
        public override string ToString()
        {
            return "LT";
        }
        public override string GetHash()
        {
            return "LT";
        }
    }

}
