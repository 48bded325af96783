/*
 * Keeps a render's pixel size, its physical page size in millimetres and its pixels per inch in
 * step for the panel bound to it. Physical width drives the others. Changing it, the PPI or the
 * height (directly or through a locked aspect ratio) ends in updateFromPhysicalWidth. That method
 * rounds both pixel counts from the millimetre sizes and then selects the matching standard page,
 * or Custom. Picking a page pushes its millimetre sizes back through the same path. Setters call
 * one another, and a SetProperty that reports no change is what ends each chain.
 */
using Rhino;
using Rhino.UI;
using System.Collections.Generic;
using System.Linq;

namespace RhiPpi
{
  /// <summary>
  /// This is the ViewModel for RhiPpiPanel. It converts between physical page 
  /// dimensions, pixels per inch and the render resolution in pixels.
  /// </summary>
  public class RhiPpiViewModel : ViewModel
    {
        /// <summary>
        /// This is the shared list from StandardPage.GetAll. Entry i is shown as PageSizeNames[i +
        /// 1], because index 0 is Custom.
        /// </summary>
        readonly List<StandardPage> _allPages = StandardPage.GetAll();

        int _selectedPageSizeIndex = 0;
        public int SelectedPageSizeIndex
        {
            get => _selectedPageSizeIndex;
            set
            {
                bool currentKeepAspect = KeepAspectRatio;
                _keepAspectRatio = false; // Always disable aspect ratio changing dimensions.
                if (SetProperty(value, ref _selectedPageSizeIndex))
                {
                    // Index 0 is Custom and changes no sizes. Any other index maps to
                    // _allPages[index - 1].
                    if (_selectedPageSizeIndex != 0) // Custom
                    {
                        var page = _allPages[_selectedPageSizeIndex-1];
                        var scale = RhinoMath.UnitScale(page.UnitSystem, UnitSystem.Millimeters);
                        var width = page.Width * scale;
                        var height = page.Height * scale;
                        AspectRatio = width / height;
                        // The height is set while keep-aspect is off, so it goes straight to
                        // pixels. The lock is restored before the width, so a locked ratio
                        // recomputes height as width / AspectRatio. That equals the page height
                        // again, because the ratio was just taken from the page: for A4, 210 / 297
                        // = 0.7071.
                        PhysicalHeight = height;
                        _keepAspectRatio = currentKeepAspect;
                        PhysicalWidth = width;
                    }
                    else { _keepAspectRatio = currentKeepAspect; }
                }
                else { _keepAspectRatio = currentKeepAspect; }
            }
        }

        public string[] PageSizeNames { get; } = GetSizeNames();

        string _docName = "UnsavedRhinoDoc";
        int _ppi = 300;
        int _width;
        int _height;
        string _widthString = "0";
        string _heightString = "0";
        double _physicalWidth;
        double _physicalHeight;
        bool _keepAspectRatio = true;
        double _aspectRatio = 1;
        string _aspectRatioString = "1:1";

        /// <summary>
        /// While this is true, a PhysicalHeight change is only stored and does not recompute width
        /// or pixels.
        /// </summary>
        bool initializing = true;

        public RhiPpiViewModel(int width, int height, bool keepAspectRatio, int ppi)
        {
            // Physical sizes come from the ppi argument: 3508 px at 300 PPI is 3508 / 300 * 25.4 =
            // 297.01 mm.
            Width = width;
            Height = height;
            KeepAspectRatio = false;
            PhysicalHeight = ((double)Height / ppi) * 25.4;
            PhysicalWidth = ((double)Width / ppi) * 25.4;
            Ppi = ppi;
            AspectRatio = (double)Width / Height;
            // Keep-aspect stays off while the sizes are set, and takes the requested value once the
            // ratio matches them.
            KeepAspectRatio = keepAspectRatio;
            initializing = false;
        }

        /// <summary>
        /// Passing true clears the initializing flag after the height is stored, so only the width
        /// assignment runs the update. At 300 PPI, a 1920 x 1080 viewport gives 162.56 x 91.44 mm.
        /// </summary>
        public void SetFromViewportResolution(int width, int height, bool initialized=false)
        {
            Width = width;
            Height = height;

            // The viewport's ratio is set before the sizes, so a locked aspect ratio follows it;
            // the width assignment then updates pixels and the page match.
            AspectRatio = (double)Width / Height;
            PhysicalHeight = ((double)Height / Ppi) * 25.4;
            if (initialized)
                initializing = false;
            PhysicalWidth = ((double)width / Ppi) * 25.4;
        }

       static string[] GetSizeNames()
        {
            var sizes = StandardPage.GetAll();
            List<string> temp = new List<string>();
            temp.Add("Custom");
            foreach (var size in sizes)
                temp.Add(size.Name);
            
            return temp.ToArray();
        }

        /// <summary>
        /// Searches the pages in order for the first one whose millimetre size matches both
        /// physical dimensions within 0.0001 mm. A match selects i + 1, otherwise Custom. Inch
        /// pages are converted first, so Letter becomes 215.9 x 279.4 mm.
        /// </summary>
        void updatePageSizeFromDimensions()
        {
            for (var i=0; i<_allPages.Count; ++i)
            {
                var page = _allPages[i];
                double tol = 0.0001;
                var scale = RhinoMath.UnitScale(page.UnitSystem, UnitSystem.Millimeters);
                var width = page.Width  * scale;
                var height = page.Height * scale;

                if (RhinoMath.EpsilonEquals(width, PhysicalWidth, tol) && 
                    RhinoMath.EpsilonEquals(height, PhysicalHeight, tol))
                {
                    SelectedPageSizeIndex = i + 1;
                    return;
                }
            }
            SelectedPageSizeIndex = 0;
        }

        public string DocName
        {
            get => _docName;
            set
            {
                // Null, empty or whitespace names fall back to UnsavedRhinoDoc, which the panel
                // uses as the render file name.
                SetProperty(string.IsNullOrWhiteSpace(value) ? "UnsavedRhinoDoc" : value, ref _docName);
            }
        }

        public int Ppi
        {
            get => _ppi;
            set
            {
                if (SetProperty(value, ref _ppi))
                    updateFromPhysicalWidth();
            }
        }

        public int Width 
        { 
            get => _width; 
            set 
            { 
                SetProperty(value, ref _width);
                // Also refreshes WidthString under its own property name, so the bound label
                // follows.
                SetProperty(value.ToString(), ref _widthString, nameof(WidthString));
            } 
        }
        
        public string WidthString 
        { 
            get => _widthString; 
            set 
            { 
                SetProperty(value, ref _widthString);
            } 
        }

        public int Height 
        { 
            get => _height; 
            set 
            { 
                SetProperty(value, ref _height);
                SetProperty(value.ToString(), ref _heightString, nameof(HeightString));
            }
        }

        public string HeightString
        {
            get => _heightString;
            set
            { 
                SetProperty(value, ref _heightString);
            }
        }

        void updateFromPhysicalWidth()
        {
            var inWidth = _physicalWidth / 25.4;
            // Pixels are rounded to the nearest: 297 mm at 300 PPI is 3507.9, giving 3508.
            Width = (int)System.Math.Round(inWidth * Ppi);
            if (KeepAspectRatio)
            {
                // The ratio is width / height, whichever side is wider.
                PhysicalHeight = _physicalWidth / AspectRatio;
            }
            var inHeight = _physicalHeight / 25.4;
            Height = (int)System.Math.Round(inHeight * Ppi);
            updatePageSizeFromDimensions();
        }

        public double PhysicalWidth 
        { 
            get => _physicalWidth;
            set
            {
                if (SetProperty(value, ref _physicalWidth))
                    updateFromPhysicalWidth();
            }
        }
        public double PhysicalHeight 
        { 
            get => _physicalHeight;
            set
            {
                if (SetProperty(value, ref _physicalHeight))
                {
                    if (!initializing)
                    {
                        if (KeepAspectRatio)
                        {
                            // The width setter recomputes pixels only if this derived width
                            // differs from the stored one.
                            PhysicalWidth = _physicalHeight * AspectRatio;
                        }
                        else updateFromPhysicalWidth();
                    }
                }

            }
        }

        public bool KeepAspectRatio 
        { 
            get => _keepAspectRatio; 
            set 
            { 
                if (SetProperty(value, ref _keepAspectRatio))
                {
                    if (_keepAspectRatio)
                    {
                        // Turning the lock on takes the ratio from the pixel sizes, not the
                        // millimetres, so 1920 x 1080 shows (1.7778). Turning it off blanks the
                        // label.
                        AspectRatio = (double)_width / _height;
                        AspectRatioString = $"({_aspectRatio:0.0000})";
                    }
                    else
                        AspectRatioString = "";
                }
            } 
        }

        public double AspectRatio 
        { 
            get => _aspectRatio;
            set 
            { 
                if (SetProperty(value, ref _aspectRatio))
                    AspectRatioString = $"({_aspectRatio:0.0000})";
            }
        }
        public string AspectRatioString 
        { 
            get => _aspectRatioString; 
            set => SetProperty(value, ref _aspectRatioString); 
        }
    }
}
