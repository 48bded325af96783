using System.Linq;
using Eto.Forms;
using Rhino;
using Rhino.PlugIns;
using Rhino.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RhiPpi.Tests
{
    /// <summary>The host's part, as the example does it, and the panel's controls as a user sees them.</summary>
    class Host
    {
        static Host() => PlugIn.Load(typeof(RhiPpi));

        /// <summary>
        /// Shared by every Host, since plug-in settings outlive any single panel.
        /// </summary>
        public static PersistentSettings Settings => RhiPpi.It.Settings;

        public readonly RhinoDoc Doc;
        public readonly Panel Panel;

        public Host(RhinoDoc doc)
        {
            Doc = doc;
            Panel = (Panel)Panels.OpenPanel(RhiPpiPanel.PanelId, doc);
        }

        public Host(int viewportWidth, int viewportHeight) : this(RhinoDoc.Create(new System.Drawing.Size(viewportWidth, viewportHeight))) { }

        /// <summary>
        /// The indexes below follow the order the panel adds its controls in, so moving a control
        /// in that layout breaks them.
        /// </summary>
        T Control<T>(int index) => Panel.Children.OfType<T>().ElementAt(index);
        public string Label(int index) => Control<Label>(index).Text;
        /// <summary>
        /// Reads as, for example, "2480 x 3508".
        /// </summary>
        public string Pixels => Label(4) + " x " + Label(6);
        public string DocName => Label(9);
        public DropDown Preset => Control<DropDown>(0);
        /// <summary>
        /// The match on the name plus " (" keeps "A4" from picking "A4 Landscape (…)". A name with
        /// no match gives -1.
        /// </summary>
        public void Choose(string page) => Preset.SelectedIndex = Preset.DataStore.Cast<string>().ToList().FindIndex(name => name.StartsWith(page + " ("));
        /// <summary>
        /// Rounds to two decimals, so 270.9333 shows as "270.93".
        /// </summary>
        public string Millimetres => $"{System.Math.Round(WidthMm.Value, 2)} x {System.Math.Round(HeightMm.Value, 2)}";
        public CheckBox KeepAspectRatio => Control<CheckBox>(0);
        public NumericStepper WidthMm => Control<NumericStepper>(0);
        public NumericStepper HeightMm => Control<NumericStepper>(1);
        public NumericStepper Ppi => Control<NumericStepper>(2);
        public FilePicker Folder => Control<FilePicker>(0);
        public Button ViewportSize => Control<Button>(0);
        public Button Render => Control<Button>(1);
    }
}
