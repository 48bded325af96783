// Stand-in for RhinoCommon's documents, views, settings and units, which Rhino supplies to its
// plug-ins: only the members that RhiPpi and its example call, keeping documents in memory.
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Display;
using Rhino.DocObjects.Tables;
using Rhino.Render;

namespace Rhino
{
    public enum UnitSystem { Millimeters = 2, Inches = 8 }

    public class DocumentEventArgs : EventArgs
    {
        public uint DocumentSerialNumber { get; internal set; }
    }

    public class DocumentSaveEventArgs : DocumentEventArgs { }

    public class RhinoDoc
    {
        static readonly Dictionary<uint, RhinoDoc> documents = new Dictionary<uint, RhinoDoc>();
        static uint lastSerialNumber;

        public static event EventHandler<DocumentSaveEventArgs> EndSaveDocument;
        public static event EventHandler<DocumentEventArgs> CloseDocument;

        /// <summary>The document that the render command works on: the one last created.</summary>
        public static RhinoDoc ActiveDoc { get; private set; }

        public uint RuntimeSerialNumber { get; } = ++lastSerialNumber;
        /// <summary>Null until the document is saved, then the file name.</summary>
        public string Name { get; private set; }
        public RenderSettings RenderSettings { get; } = new RenderSettings();
        public ViewTable Views { get; } = new ViewTable();

        public static RhinoDoc FromRuntimeSerialNumber(uint serialNumber) =>
            documents.TryGetValue(serialNumber, out var doc) ? doc : null;

        /// <summary>Opens a new document, with an active view of the given size or with no view.</summary>
        public static RhinoDoc Create(Size? viewportSize)
        {
            var doc = new RhinoDoc();
            if (viewportSize.HasValue)
                doc.Views.Add(viewportSize.Value);
            documents[doc.RuntimeSerialNumber] = doc;
            return ActiveDoc = doc;
        }

        public bool SaveAs(string path)
        {
            Name = System.IO.Path.GetFileName(path);
            EndSaveDocument?.Invoke(this, new DocumentSaveEventArgs { DocumentSerialNumber = RuntimeSerialNumber });
            return true;
        }

        public void Close()
        {
            documents.Remove(RuntimeSerialNumber);
            CloseDocument?.Invoke(this, new DocumentEventArgs { DocumentSerialNumber = RuntimeSerialNumber });
        }
    }

    public class PersistentSettings
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public bool TryGetString(string key, out string value) => values.TryGetValue(key, out value);
        public void SetString(string key, string value) => values[key] = value;
        public void DeleteItem(string key) => values.Remove(key);
    }

    public static class RhinoMath
    {
        static double Metres(UnitSystem units) => units == UnitSystem.Inches ? 0.0254 : 0.001;

        /// <summary>The factor that turns a length in one unit system into the other.</summary>
        public static double UnitScale(UnitSystem from, UnitSystem to) => Metres(from) / Metres(to);

        public static bool EpsilonEquals(double x, double y, double epsilon) => Math.Abs(x - y) <= epsilon;
    }
}

namespace Rhino.Render
{
    public class RenderSettings
    {
        public bool UseViewportSize { get; set; } = true;
        public Size ImageSize { get; set; } = new Size(640, 480);
    }
}

namespace Rhino.DocObjects.Tables
{
    public class ViewTable
    {
        public RhinoView ActiveView { get; private set; }

        /// <summary>Opens a view whose viewport has the given size and makes it the active one.</summary>
        public void Add(System.Drawing.Size size) => ActiveView = new RhinoView { ActiveViewport = { Size = size } };
    }
}

namespace Rhino.Display
{
    public class RhinoView
    {
        public RhinoViewport ActiveViewport { get; } = new RhinoViewport();
    }

    public class RhinoViewport
    {
        public Size Size { get; set; }
    }
}
