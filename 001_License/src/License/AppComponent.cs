namespace License
{
    /// <summary>
    /// defines a single key-like item contatining multiple app components
    /// 
    /// </summary>
    public abstract class AppComponent
    {
        /// <summary>
        /// A keygenerating proccesor
        /// </summary>
        /// <returns></returns>
        public virtual string GetHash()
        {
            return "";
        }
    }
}
