namespace License
{
    public class ZWTextileBase : ModuleComponent
    {
        public override string ToString()
        {
            return "Base";
        }
        public override string GetHash()
        {
            return "C";
        }
    }
    public class ZWTextilePlot : ModuleComponent
    {
        public override string ToString()
        {
            return "Plot";
        }
        public override string GetHash()
        {
            return "P";
        }
    }

    public class ZWTextileLadiesGrids : ModuleComponent
    {
        public override string ToString()
        {
            return "LadiesGrids";
        }
        public override string GetHash()
        {
            // This is the only two-letter hash here, so a module part holding it spans two
            // characters after the version.
            return "LG";
        }
    }

    public class ZWTextileImport : ModuleComponent
    {
        public override string ToString()
        {
            return "Import";
        }
        public override string GetHash()
        {
            return "I";
        }
    }
}
