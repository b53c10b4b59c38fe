/*
 * Holds one application identity made of a name, a version and a module, each an AppComponent. The
 * copy constructor takes over the three references of another instance. The two-argument
 * constructor uses a FullModule, whose empty ToString makes registry paths stop at the version.
 * SetModule is internal, so code in this assembly, such as CodeExploded.GetApp, can swap in a
 * decoded module after construction.
 */
using System;

namespace License
{
    /// <summary>
    /// Defines Single Aplication instance 
    /// ie ZWTraffic 2013 etc.
    ///</summary>
    public class Apka
    {
        protected AppName _app;
        protected AppVer _ver;

        protected AppComponent _module;

        public Apka(Apka app)
        {
            _app = app._app;
            _ver = app._ver;
            _module = app._module;
        }

        public Apka(AppName app, AppVer ver)
        {
            _app = app;
            _ver = ver;
            _module = new FullModule();
        }
        public Apka(AppName app, AppVer ver, AppComponent module)
        {
            _app = app;
            _ver = ver;
            _module = module;
        }

        /// <summary>
        /// return aplication name
        /// </summary>
        public AppName GetApp()
        {
            return _app;
        }

        /// <summary>
        /// return aplication version
        /// </summary>
        public AppVer GetVersion()
        {
            return _ver;
        }

        /// <summary>
        /// return app module
        /// </summary>
        public AppComponent GetModule()
        {
            return _module;
        }
        
        internal void SetModule(AppComponent appComponent)
        {
            _module = appComponent;
        }
    }
}
