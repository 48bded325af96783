/*
 * Checks how the panel keeps millimetres, pixels, ppi and the preset drop-down in step as the user
 * changes any one of them. Every test starts from a new 1600 × 900 viewport. The expected pixel
 * counts match 300 ppi until Ppi is changed.
 */
using Xunit;

namespace RhiPpi.Tests
{
    public class SizeTests
    {
        [Fact]
        public void APresetSetsMillimetresAndPixelsAndCustomLeavesThem()
        {
            var host = new Host(1600, 900);
            host.Choose("A4");
            // 210 / 25.4 × 300 = 2480.3, which gives 2480, and 297 / 25.4 × 300 = 3507.9, which
            // gives 3508.
            Assert.Equal(("210 x 297", "2480 x 3508"), (host.Millimetres, host.Pixels));
            host.Choose("Letter");
            Assert.Equal(("215.9 x 279.4", "2550 x 3300"), (host.Millimetres, host.Pixels));
            host.Choose("Arch E");
            // Arch E is 36 × 48 inches, so at 300 ppi it is 10800 × 14400.
            Assert.Equal(("914.4 x 1219.2", "10800 x 14400"), (host.Millimetres, host.Pixels));
            host.Preset.SelectedIndex = 0;
            // Choosing index 0, Custom, keeps the last size instead of resetting it.
            Assert.Equal("10800 x 14400", host.Pixels);
        }

        [Fact]
        public void ATypedSizeRecomputesPixelsAndSelectsTheMatchingPreset()
        {
            var host = new Host(1600, 900);
            host.HeightMm.Value = 100;
            // 100 / 25.4 × 300 = 1181.1, which gives 1181. The width keeps the 1600 pixels of the
            // viewport, and the preset falls back to Custom.
            Assert.Equal(("Custom", "1600 x 1181"), (host.Preset.SelectedValue, host.Pixels));
            host.WidthMm.Value = 148;
            host.HeightMm.Value = 210;
            // 148 mm and 210 mm match A5 exactly, so the preset is selected again. 148 / 25.4 ×
            // 300 = 1748.03, which gives 1748.
            Assert.Equal(("A5 (148mm x 210mm)", "1748 x 2480"), (host.Preset.SelectedValue, host.Pixels));
        }

        [Fact]
        public void KeepAspectRatioSetsTheOtherSideInPortraitAndLandscape()
        {
            var host = new Host(1600, 900);
            host.KeepAspectRatio.Checked = true;
            host.Choose("A4");
            host.WidthMm.Value = 105;
            // The A4 ratio 297 / 210 turns 105 mm into 148.5 mm. At 300 ppi that is 1240.2 and
            // 1753.9 pixels.
            Assert.Equal(("105 x 148.5", "1240 x 1754"), (host.Millimetres, host.Pixels));

            host.Choose("A4 Landscape");
            host.WidthMm.Value = 148.5;
            Assert.Equal(("148.5 x 105", "1754 x 1240"), (host.Millimetres, host.Pixels));
            host.HeightMm.Value = 210;
            // Changing the height in landscape scales the width: 210 × 297 / 210 = 297.
            Assert.Equal(("297 x 210", "3508 x 2480"), (host.Millimetres, host.Pixels));
        }

        [Fact]
        public void PpiRecomputesThePixels()
        {
            var host = new Host(1600, 900);
            host.Choose("A4");
            host.Ppi.Value = 150;
            // Halving the ppi halves the pixels of A4 at 300 ppi.
            Assert.Equal("1240 x 1754", host.Pixels);
        }

        [Fact]
        public void ActiveViewportSizeTakesTheViewportExactlyWithOrWithoutKeepAspectRatio()
        {
            var host = new Host(1600, 900);
            host.Choose("A4");
            host.Ppi.Value = 150;
            host.ViewportSize.PerformClick();
            // The pixels are the viewport's own, and the millimetres follow from them: 1600 / 150
            // × 25.4 = 270.93 and 900 / 150 × 25.4 = 152.4.
            Assert.Equal(("1600 x 900", "270.93 x 152.4"), (host.Pixels, host.Millimetres));

            host.Choose("A4");
            host.KeepAspectRatio.Checked = true;
            host.ViewportSize.PerformClick();
            // The A4 aspect ratio must not distort the viewport size when Keep Aspect Ratio is on.
            Assert.Equal("1600 x 900", host.Pixels);
        }
    }
}
