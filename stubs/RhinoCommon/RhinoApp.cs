// Stand-in for Rhino's application object: the UI thread is the caller's thread, and the
// render commands draw into a blank image (there is no renderer here) that ImageSharp saves.
using System;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace Rhino
{
    public static class RhinoApp
    {
        static Image<Rgba32> renderWindow;

        public static void InvokeOnUiThread(Delegate method, params object[] args) => method.DynamicInvoke(args);

        public static bool RunScript(string script, bool echo)
        {
            const string saveAs = "_-SaveRenderWindowAs ";
            if (script == "_Render")
            {
                var doc = RhinoDoc.ActiveDoc;
                var view = doc.Views.ActiveView;
                var size = doc.RenderSettings.UseViewportSize && view != null ? view.ActiveViewport.Size : doc.RenderSettings.ImageSize;
                renderWindow?.Dispose();
                renderWindow = new Image<Rgba32>(size.Width, size.Height);
                return true;
            }
            if (script.StartsWith(saveAs) && renderWindow != null)
            {
                renderWindow.Save(script.Substring(saveAs.Length).Trim('"'));
                return true;
            }
            if (script == "_-CloseRenderWindow" && renderWindow != null)
            {
                renderWindow.Dispose();
                renderWindow = null;
                return true;
            }
            return false;
        }
    }
}
