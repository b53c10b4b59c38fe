/*
 * A module whose ToString is empty, so registry paths built for it end at the version.
 */
namespace License
{
    public class FullModule : ModuleComponent
    {
        public override string ToString()
        {
            return "";
        }
    }
}
