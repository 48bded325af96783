// Stand-in for RhinoCommon's plug-in base class and for Rhino's loading of a plug-in.
using System;

namespace Rhino.PlugIns
{
    public enum PlugInLoadTime { WhenNeeded, WhenNeededOrTabbedDockBar }

    public enum LoadReturnCode { Success, ErrorShowDialog }

    public abstract class PlugIn
    {
        /// <summary>Kept in memory for the life of the process.</summary>
        public PersistentSettings Settings { get; } = new PersistentSettings();
        protected virtual string LocalPlugInName => GetType().Name;
        public string Name => LocalPlugInName;
        public string Version => GetType().Assembly.GetName().Version.ToString();
        public virtual PlugInLoadTime LoadTime => PlugInLoadTime.WhenNeeded;

        protected virtual LoadReturnCode OnLoad(ref string errorMessage) => LoadReturnCode.Success;

        /// <summary>What Rhino does to load a plug-in: starts the UI once, constructs the plug-in and calls OnLoad.</summary>
        public static PlugIn Load(Type plugInType)
        {
            UI.EtoStandInPlatform.Start();
            var plugIn = (PlugIn)Activator.CreateInstance(plugInType);
            string errorMessage = null;
            if (plugIn.OnLoad(ref errorMessage) != LoadReturnCode.Success)
                throw new InvalidOperationException(errorMessage);
            return plugIn;
        }
    }
}
