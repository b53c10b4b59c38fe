namespace License
{
    /// <summary>
    /// Modular key contains apps like ZWTraffic, but they can be divided into modules like ZWTraffic Plot
    /// to use a module u have to posses a key that contains a module
    /// 
    /// class Fuul Module is considered as a whole app
    /// 
    /// </summary>
    public class ModuleComponent : AppComponent
    {
    }
}
