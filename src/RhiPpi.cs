using System;
using Rhino;
using Rhino.PlugIns;
using Rhino.UI;

namespace RhiPpi
{
    /// <summary>
    /// Plug-in entry class; Rhino constructs it and its OnLoad registers the PPI panel.
    /// </summary>
    public class RhiPpi : Rhino.PlugIns.PlugIn
    {
        public RhiPpi()
        {
            // Only the first instance is kept in It, so later constructions never replace the
            // shared reference.
            if (It == null)
                It = this;
        }

        ///<remarks>Returns the only instance of the RhiPpi plug-in.</remarks>
        public static RhiPpi It { get; private set; }

        ///<remarks>
        /// This is the plug-ins english name. 
        /// For a list of available languages check out Rhino.ApplicationSettings.GetInstalledLanguageCultureInfos()
        ///</remarks>
        protected override string LocalPlugInName => "RhiPPI";
        
        public string DefaultRenderLocation
        {
            get
            {
                // A stored setting is returned as is, even when it is empty.
                if (It.Settings.TryGetString("DefaultRenderLocation", out string path))                
                    return path;
                
                else
                {
                    // On first use the desktop folder is stored and returned.
                    It.Settings.SetString("DefaultRenderLocation",System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                    return DefaultRenderLocation;
                }                
            }
            set 
            {
                // Null or empty values are ignored, so clearing the picker never erases the stored
                // folder.
                if (!String.IsNullOrEmpty(value))
                    It.Settings.SetString("DefaultRenderLocation", value);
            }
        }
        
        ///<returns>The load time of the plug-in.</returns>
        public override Rhino.PlugIns.PlugInLoadTime LoadTime
        {
            get { return Rhino.PlugIns.PlugInLoadTime.WhenNeededOrTabbedDockBar; }
        }

        /// <summary>
        /// Called after the plug-in is loaded and the constructor has been run. This is a good place
        /// to perform any validity checks and initialization routines that rely on the plug-in being loaded.
        /// </summary>
        /// <param name="errorMessage">If a plug-in could not perform the required actions for it's
        /// initialization, you should set errorMessage to indicate the nature of the problem. The user
        /// will be presented with this message.
        /// </param>
        /// <returns>Returning success will signal Rhino that all initialization *completed* successfully.
        /// A plug-in may be unloaded if it returns anything else.
        /// </returns>
        protected override Rhino.PlugIns.LoadReturnCode OnLoad(ref string errorMessage)
        {
          // PerDoc gives each open document its own panel instance, built with that document's
          // serial number.
          Panels.RegisterPanel(It, typeof(RhiPpiPanel), "PPI", rhippi.Properties.Resources.Logo, PanelType.PerDoc);
          return Rhino.PlugIns.LoadReturnCode.Success;
        }

    }
}
