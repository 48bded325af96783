using Eto.Forms;
using Rhino;
using Rhino.DocObjects.Tables;
using Rhino.Render;
using Rhino.UI;
using SixLabors.ImageSharp;
using System;
using System.Runtime.InteropServices;

using Eto.Drawing;

namespace RhiPpi
{
    ///<summary>
    /// RhiPpiPanel plug-in panel. 
    /// </summary>
    [System.Runtime.InteropServices.Guid("ae31b1e4-0219-4c63-a782-20246f9d9d3c")]
    public class RhiPpiPanel : Panel, IPanel
    {
        readonly uint m_document_sn;
        readonly RhiPpiViewModel m_viewmodel;
        bool ActiveViewWasNull { get; set; } = false;

        public static Guid PanelId => typeof(RhiPpiPanel).GUID;

        //Dynamic layout defines the layout of the Panel when the Panel is docked
        //into a dock bar.
        readonly DynamicLayout layout;
        // Public constructor. When called, must be part of an existing Rhino document. In our case, we 
        // need the document serial number so we can interact with the document. This is how
        // our code gets the RhiPpiViewModel to update properties when we make changes.
        public RhiPpiPanel(uint documentSerialNumber)
        {
            m_document_sn = documentSerialNumber;
            // Initial resolution comes from the document's render settings, or from the active
            // viewport when the document uses viewport size and a view exists.
            var doc = RhinoDoc.FromRuntimeSerialNumber(m_document_sn);
            var imageSize = doc.RenderSettings.ImageSize;
            // Remembered so PanelShown can later pick up the viewport size once a view appears.
            ActiveViewWasNull = doc.Views.ActiveView == null;
            bool useActiveViewportSize = doc.RenderSettings.UseViewportSize && !ActiveViewWasNull;
            int width = useActiveViewportSize ? doc.Views.ActiveView.ActiveViewport.Size.Width : imageSize.Width;
            int height = useActiveViewportSize ? doc.Views.ActiveView.ActiveViewport.Size.Height : imageSize.Height;
            // Starts at 300 PPI, matching the stepper's initial Value.
            m_viewmodel = new RhiPpiViewModel(width, height, false, 300) { DocName = doc.Name };
            
            // Static Rhino events fire for every document; the handlers filter on this panel's
            // serial number and unsubscribe on close.
            RhinoDoc.EndSaveDocument += RhinoDoc_EndSaveDocument;
            RhinoDoc.CloseDocument += RhinoDoc_CloseDocument;

            DataContext = m_viewmodel; // Data context is our RhiPpiViewModel class. This wires it up.
            Title = GetType().Name; // Required. If you don't set this, then there will be no text on the panel's tab.

            //Add buttons and controls here. Set the DataContext property of each to be the m_view_model 
            //variable if  you want the user to be able to interact with it.
            //Use layout.AddSeparateRow( controlName, null ) to add controls to the layout.
            //Here are some useful links for Eto controls.
            //Check out the content view: https://github.com/picoe/Eto/wiki/Eto.Forms.ContentControl#remarks
            //Link to all Controls: https://github.com/picoe/Eto/wiki/eto-diagrams#overview-of-all-controls
            //Link to the Eto.Forms.DynamicLayout: https://github.com/picoe/Eto/wiki/Eto.Forms.DynamicLayout#remarks
            //Link to the Eto.Forms.TableLayout:  https://github.com/picoe/Eto/wiki/Eto.Forms.TableLayout#remarks
            var combobox = new DropDown();
            combobox.BindDataContext(c => c.DataStore, (RhiPpiViewModel m) => m.PageSizeNames);
            combobox.BindDataContext(c => c.SelectedIndex, (RhiPpiViewModel m) => m.SelectedPageSizeIndex);

            var _ppiLabel = new Label() { Text = "PPI" };
            // Stepper limits keep Ppi at 1 or above, so the pixel conversions never divide by zero
            // through this control.
            var _ppiStepper = new NumericStepper() { DecimalPlaces = 0, MinValue = 1, MaxValue = 100000, Value = 300 };
            _ppiStepper.BindDataContext(c => c.Value, (RhiPpiViewModel m) => m.Ppi);

            var labelDocName = new Label() { Text = "Document name" };
            labelDocName.BindDataContext(c => c.Text, (RhiPpiViewModel m) => m.DocName);
            
            var labelWidth = new Label() { Text = "Width" };
            var labelX     = new Label() { Text = "x" };
            var labelX2    = new Label() { Text = "x" };
            var labelMm    = new Label() { Text = "mm" };
            var labelMm2   = new Label() { Text = "mm" };
            var labelHeight = new Label() { Text = "Height" };
            var labelAspectRatio = new Label() { Text = "Aspect ratio" };

            var btnViewportSize = new Button() { Text = "Active Viewport Size" };
            btnViewportSize.Click += (sender, e) => {
                // With no active view there is no viewport size to take, so the click does nothing.
                var size = RhinoDoc.FromRuntimeSerialNumber(m_document_sn).Views.ActiveView?.ActiveViewport.Size;
                if (size != null)
                    m_viewmodel.SetFromViewportResolution(size.Value.Width, size.Value.Height);
            };

            // Physical sizes are entered in millimetres, with at least 1 mm per side.
            var _physicalWidth  = new NumericStepper() { DecimalPlaces = 2, MaximumDecimalPlaces = 2, MinValue = 1, MaxValue = 100000, Value = 100 };
            var _physicalHeight = new NumericStepper() { DecimalPlaces = 2, MaximumDecimalPlaces = 2, MinValue = 1, MaxValue = 100000, Value = 100 };
            _physicalWidth.BindDataContext(c => c.Value, (RhiPpiViewModel m) => m.PhysicalWidth);
            _physicalHeight.BindDataContext(c => c.Value, (RhiPpiViewModel m) => m.PhysicalHeight);

            labelWidth.BindDataContext(c => c.Text, (RhiPpiViewModel m) => m.WidthString );
            labelHeight.BindDataContext(c => c.Text, (RhiPpiViewModel m) => m.HeightString);
            labelAspectRatio.BindDataContext(c => c.Text, (RhiPpiViewModel m) => m.AspectRatioString);

            var checkBox = new CheckBox() { Text = "Keep aspect ratio" };
            checkBox.BindDataContext(c => c.Checked, (RhiPpiViewModel m) => m.KeepAspectRatio);

            var labelDefaultRenderLocation = new Label { Text = "Default render location" };
            var defaultRenderLocation = new FilePicker 
            {
                FileAction = Eto.FileAction.SelectFolder,
                FilePath = RhiPpi.It.DefaultRenderLocation
            };
            // Empty paths are ignored by the setter, so the previous folder stays stored.
            defaultRenderLocation.FilePathChanged += (sender, e) => RhiPpi.It.DefaultRenderLocation = defaultRenderLocation.FilePath;

            var renderbtn = new Button() { Text = "Render" };
            renderbtn.Click += Render_Click;

            var Version = new Label() { Text = $"{RhiPpi.It.Name}: {RhiPpi.It.Version}"};


            layout = new DynamicLayout { DefaultSpacing = new Eto.Drawing.Size(5, 5), Padding = new Padding(10) };           

            layout.AddSeparateRow(combobox, btnViewportSize, null);
            layout.AddSeparateRow(_physicalWidth, labelMm2, labelX2, _physicalHeight, labelMm, checkBox, null);
            layout.AddSeparateRow(null);
            layout.AddSeparateRow(null);
            layout.AddSeparateRow(_ppiLabel, _ppiStepper, null);
            layout.AddSeparateRow(labelWidth, labelX, labelHeight, labelAspectRatio, null);
            layout.AddSeparateRow(null);
            layout.AddSeparateRow(null);
            layout.AddSeparateRow(labelDefaultRenderLocation, defaultRenderLocation, null);
            layout.AddSeparateRow(labelDocName, null);
            layout.AddSeparateRow(renderbtn, null);
            layout.AddSeparateRow(null);
            layout.AddSeparateRow(null);
            layout.AddSeparateRow(null);
            layout.AddSeparateRow(Version, null);

            layout.AddSpace();

            Content = layout; // Tell the host our form.
        }

        private void RhinoDoc_EndSaveDocument(object sender, DocumentSaveEventArgs e)
        {
            // Only react to saves of this panel's document, since EndSaveDocument is raised for
            // all documents.
            if (m_document_sn != e.DocumentSerialNumber)
                return;
            RhinoDoc doc = RhinoDoc.FromRuntimeSerialNumber(m_document_sn);
            // Marshalled to the UI thread because the bound label updates from the view model
            // change.
            RhinoApp.InvokeOnUiThread(new Action(() => {
                m_viewmodel.DocName = doc.Name;
            }));
        }
        
        private void RhinoDoc_CloseDocument(object sender, DocumentEventArgs e)
        {
            if (m_document_sn != e.DocumentSerialNumber)
                return;
            // Detaching here stops the static events from keeping this closed panel alive.
            RhinoDoc.EndSaveDocument  -= RhinoDoc_EndSaveDocument;
            RhinoDoc.CloseDocument -= RhinoDoc_CloseDocument;
        }

        private void Render_Click(object sender, EventArgs e)
        {

            var doc = RhinoDoc.FromRuntimeSerialNumber(m_document_sn);

            RenderSettings rendSet = doc.RenderSettings;

            // Force set image resolution after this operation
            rendSet.UseViewportSize = false;
            rendSet.ImageSize = new System.Drawing.Size(m_viewmodel.Width, m_viewmodel.Height);

            // File name comes from the document name, or "UnsavedRhinoDoc" for unsaved documents;
            // an existing file with that name is overwritten.
            var path = System.IO.Path.Combine(RhiPpi.It.DefaultRenderLocation, m_viewmodel.DocName ?? ""); //Append file name
            // ChangeExtension replaces any text after the last dot, so a name like "a.b" becomes
            // "a.png".
            path = System.IO.Path.ChangeExtension(path, ".png"); //Change file extension

            // The scripts run in order: render, save to the PNG path, then close the render
            // window; the quoted path allows spaces.
            RhinoApp.RunScript("_Render", true);
            RhinoApp.RunScript("_-SaveRenderWindowAs \"" + path + "\"", true);
            RhinoApp.RunScript("_-CloseRenderWindow", true);


            // The saved PNG is reloaded so ImageSharp can write PPI into its metadata; Rhino's
            // save does not set it here.
            using (var image = SixLabors.ImageSharp.Image.Load(path))
            {
                image.Metadata.ResolutionUnits = SixLabors.ImageSharp.Metadata.PixelResolutionUnit.PixelsPerInch;
                image.Metadata.HorizontalResolution = m_viewmodel.Ppi;
                image.Metadata.VerticalResolution = m_viewmodel.Ppi;
                image.Save(path);
            }
        }

        /// <summary>
        /// The string shown as the Eto.Forms.Panel's title
        /// </summary>
        public string Title { get; }


        #region IPanel methods

        /// <summary>
        /// Called when the panel tab is double-clicked on the tab itself 
        /// or the panel's context menu is chosen
        /// This panel may be floating in a floating PanelDock or docked within
        /// a PanelDock parented in the main window.
        /// </summary>
        /// <param name="documentSerialNumber">Serial number of the document associated with this panel</param>
        /// <param name="reason">Reason the panel is being shown</param>
        public void PanelShown(uint documentSerialNumber, ShowPanelReason reason)
        {
            var doc = RhinoDoc.FromRuntimeSerialNumber(m_document_sn);
            // Runs once: if the panel was built with no active view, the viewport size is applied
            // the first time one exists.
            if (ActiveViewWasNull && doc.RenderSettings.UseViewportSize && doc.Views.ActiveView != null)
            {
                ActiveViewWasNull = false;
                var size = doc.Views.ActiveView.ActiveViewport.Size;
                // The constructor has already ended the initializing phase that true ends.
                m_viewmodel.SetFromViewportResolution(size.Width, size.Height, true);
            }
            Content.UpdateLayout(); // Ask the panel to update its Layout.
        }

        /// <summary>
        /// Called when the panel tab is clicked once to hide the panel
        /// </summary>
        /// <param name="documentSerialNumber">Serial number of the document associated with this panel</param>
        /// <param name="reason">Reason the panel is being hidden</param>
        public void PanelHidden(uint documentSerialNumber, ShowPanelReason reason)
        {
        }

        /// <summary>
        /// Called when the panel is closing. 
        /// This panel may be floating in a floating PanelDock or docked within
        /// a PanelDock parented in the main window.
        /// </summary>
        /// <param name="documentSerialNumber">Serial number of the document associated with this panel</param>
        /// <param name="onCloseDocument">True when Rhino is closing the document causing the panel to close. False when the user closed the panel or Rhino is closing.</param>
        public void PanelClosing(uint documentSerialNumber, bool onCloseDocument)
        {
        }

        #endregion
    }

}
