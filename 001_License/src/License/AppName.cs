namespace License
{
    public class AppName : AppComponent
    {
    }

    /// <summary>
    /// something that every app have in common 
    /// </summary>
    public class ZWTraffic : AppName
    {
        public override string ToString()
        {
            return "ZWTraffic";
        }

        public override string GetHash()
        {
            return "D";
        }


    }
    /// <summary>
    /// something that every app have in common 
    /// </summary>
    public class ZWNesting : AppName
    {
        public override string ToString()
        {
            return "ZWNesting";
        }

        public override string GetHash()
        {
            return "N";
        }


    }
    /// <summary>
    /// something that every app have in common 
    /// </summary>
    public class ZWTextile : AppName
    {
        public override string ToString()
        {
            return "ZWTextile";
        }

        public override string GetHash()
        {
            return "L";
        }


    }
    /// <summary>
    /// something that every app have in common 
    /// </summary>
    public class ZWToolbox : AppName
    {
        public override string ToString()
        {
            return "ZWToolbox";
        }

        public override string GetHash()
        {
            return "T";
        }

    }
    /// <summary>
    /// something that every app have in common 
    /// </summary>
    public class ZWMetric : AppName
    {
        public override string ToString()
        {
            return "ZWMetric";
        }

        public override string GetHash()
        {
            return "P";
        }
    }
    /// <summary>
    /// something that every app have in common 
    /// </summary>
    public class ZWBlocks : AppName
    {
        public override string ToString()
        {
            return "ZWBlocks";
        }

        public override string GetHash()
        {
            return "B";
        }
    }
    /// <summary>
    /// something that every app have in common 
    /// </summary>
    public class ZWGeo : AppName
    {
        public override string ToString()
        {
            return "ZWGeo";
        }

        public override string GetHash()
        {
            return "E";
        }
    }
    /// <summary>
    /// something that every app have in common 
    /// </summary>
    public class ZWDrill : AppName
    {
        public override string ToString()
        {
            return "ZWDrill";
        }

        public override string GetHash()
        {
            return "K";
        }
    }
    /// <summary>
    /// something that every app have in common 
    /// </summary>
    public class ZWDraft : AppName
    {
        public override string ToString()
        {
            return "ZWDraft";
        }

        public override string GetHash()
        {
            return "W";
        }
    }
    /// <summary>
    /// something that every app have in common 
    /// </summary>
    public class ZWGroupManager : AppName
    {
        public override string ToString()
        {
            return "Group Manager";
        }

        public override string GetHash()
        {
            return "R";
        }
    }
    /// <summary>
    /// something that every app have in common 
    /// </summary>
    public class ZWBlockManager : AppName
    {
        public override string ToString()
        {
            return "Block Manager";
        }

        public override string GetHash()
        {
            return "M";
        }
    }
    public class ZWBoostPack : AppName
    {
        public override string ToString()
        {
            return "ZWBoostPack";
        }

        public override string GetHash()
        {
            return "S";
        }
    }
}
