// Stand-in for RhinoCommon's panel registry and view model base, and for Rhino opening a
// registered panel for a document.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using Rhino.PlugIns;

namespace Rhino.UI
{
    public enum PanelType { PerDoc, System }

    public enum ShowPanelReason { Show }

    public interface IPanel
    {
        void PanelShown(uint documentSerialNumber, ShowPanelReason reason);
        void PanelHidden(uint documentSerialNumber, ShowPanelReason reason);
        void PanelClosing(uint documentSerialNumber, bool onCloseDocument);
    }

    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Stores a changed value, raises PropertyChanged and says whether it changed.</summary>
        protected bool SetProperty<T>(T value, ref T field, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    public static class Panels
    {
        /// <summary>The registered panels by id: their class, caption, icon and kind.</summary>
        public static Dictionary<Guid, (Type Type, string Caption, Icon Icon, PanelType Kind)> Registered { get; } =
            new Dictionary<Guid, (Type, string, Icon, PanelType)>();
        static readonly Dictionary<(Guid, uint), IPanel> open = new Dictionary<(Guid, uint), IPanel>();

        public static void RegisterPanel(PlugIn plugIn, Type panelType, string caption, Icon icon, PanelType type) =>
            Registered[panelType.GUID] = (panelType, caption, icon, type);

        /// <summary>What Rhino does when the user opens a PerDoc panel: it is built once for each
        /// document, with the document's serial number, and is told each time that it is shown.</summary>
        public static IPanel OpenPanel(Guid panelId, RhinoDoc doc)
        {
            var key = (panelId, doc.RuntimeSerialNumber);
            if (!open.TryGetValue(key, out var panel))
                open[key] = panel = (IPanel)Activator.CreateInstance(Registered[panelId].Type, doc.RuntimeSerialNumber);
            panel.PanelShown(doc.RuntimeSerialNumber, ShowPanelReason.Show);
            return panel;
        }
    }
}
