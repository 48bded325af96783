/*
 * Tests of the panel's ties to its document, each run through a Host that opens the panel the way
 * Rhino would. The first checks that the render folder starts at the desktop and is kept in the
 * plug-in's settings for panels opened later. The second checks that the name label changes only
 * on its own document's save, and not after that document is closed. The third clicks Render and
 * reads the PNG back, checking its file name, its pixel size and the resolution stored in it.
 */
using System;
using System.IO;
using Rhino;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Metadata;
using Xunit;

namespace RhiPpi.Tests
{
    public class DocumentTests
    {
        static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        [Fact]
        public void TheRenderFolderStartsAtTheDesktopAndKeepsAPickedFolder()
        {
            // Plug-in settings live for the whole process, so a folder stored by another test has
            // to be removed before the desktop default can be checked.
            Host.Settings.DeleteItem("DefaultRenderLocation");
            var host = new Host(100, 100);
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), host.Folder.FilePath);

            var folder = NewFolder();
            host.Folder.FilePath = folder;
            // An empty path must not overwrite the stored folder, so a second panel on a new
            // document still opens at the folder picked before.
            host.Folder.FilePath = "";
            Assert.Equal(folder, new Host(100, 100).Folder.FilePath);
        }

        [Fact]
        public void TheNameLabelFollowsItsOwnDocumentsSaveUntilItIsClosed()
        {
            var host = new Host(100, 100);
            // The other document's save and close carry its own serial number, so this panel's
            // label has to stay unchanged.
            var other = RhinoDoc.Create(null);
            other.SaveAs("other.3dm");
            other.Close();
            Assert.Equal("UnsavedRhinoDoc", host.DocName);
            host.Doc.SaveAs(Path.Combine(NewFolder(), "model.3dm"));
            Assert.Equal("model.3dm", host.DocName);

            host.Doc.Close();
            host.Doc.SaveAs("closed.3dm");
            Assert.Equal("model.3dm", host.DocName);
        }

        [Fact]
        public void RenderSavesAPngOfThePanelsSizeWithItsPpi()
        {
            var host = new Host(1600, 900);
            var folder = NewFolder();
            host.Folder.FilePath = folder;
            host.Render.PerformClick();
            // The document has not been saved yet, so the image is named after the label's default
            // text.
            Assert.True(File.Exists(Path.Combine(folder, "UnsavedRhinoDoc.png")));

            host.Doc.SaveAs(Path.Combine(folder, "model.3dm"));
            host.Choose("A4");
            host.Ppi.Value = 150;
            host.Render.PerformClick();
            var settings = host.Doc.RenderSettings;
            // A4 at 150 ppi: 210 / 25.4 × 150 = 1240.2, which gives 1240, and 297 / 25.4 × 150 =
            // 1753.9, which gives 1754.
            Assert.Equal((false, 1240, 1754), (settings.UseViewportSize, settings.ImageSize.Width, settings.ImageSize.Height));
            using (var image = Image.Load(Path.Combine(folder, "model.png")))
            {
                var metadata = image.Metadata;
                Assert.Equal((1240, 1754), (image.Width, image.Height));
                // ImageSharp keeps the resolution in pixels per metre, so it is multiplied by
                // 0.0254 to get back to pixels per inch (about 5905.5 per metre is 150).
                Assert.Equal((PixelResolutionUnit.PixelsPerMeter, 150.0, 150.0),
                    (metadata.ResolutionUnits, Math.Round(metadata.HorizontalResolution * 0.0254), Math.Round(metadata.VerticalResolution * 0.0254)));
            }
        }
    }
}
