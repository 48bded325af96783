/*
 * Lists the paper sizes offered for a render page: ISO A0 to A5 in millimetres, and Legal, Letter,
 * Tabloid and Arch A to E1 in inches, each in portrait and then landscape. GetAll builds the list
 * once into a static field and returns that same instance on every call. Because of this, the view
 * model's page list and its name array share one order.
 */
using Rhino;
using System.Collections.Generic;

namespace RhiPpi
{
    public class StandardPage
    {
        /// <summary>
        /// Filled on the first GetAll call and only added to there.
        /// </summary>
        static List<StandardPage> sizes = new List<StandardPage>();

        public string Name { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        /// <summary>
        /// Unit of Width and Height. Callers convert to millimetres with RhinoMath.UnitScale before
        /// comparing.
        /// </summary>
        public UnitSystem UnitSystem { get; set; }

        public StandardPage(string name, double width, double height, UnitSystem unitSystem)
        {
            Name = name;
            Width = width;
            Height = height;
            UnitSystem = unitSystem;
        }

        /// <summary>
        /// A count of zero means the list is not built yet. The 30 entries are added once, and
        /// later calls return the same list without rebuilding it.
        /// </summary>
        public static List<StandardPage> GetAll()
        {
            if (sizes.Count == 0)
            {
                // Portrait
                sizes.Add(new StandardPage("A0 (841mm x 1189mm)", 841, 1189, UnitSystem.Millimeters));
                // Entry order is the dropdown order after Custom, so inserting a page here shifts
                // every later index.
                sizes.Add(new StandardPage("A1 (594mm x 841mm)", 594, 841, UnitSystem.Millimeters));
                sizes.Add(new StandardPage("A2 (420mm x 594mm)", 420, 594, UnitSystem.Millimeters));
                sizes.Add(new StandardPage("A3 (297mm x 420mm)", 297, 420, UnitSystem.Millimeters));
                sizes.Add(new StandardPage("A4 (210mm x 297mm)", 210, 297, UnitSystem.Millimeters));
                sizes.Add(new StandardPage("A5 (148mm x 210mm)", 148, 210, UnitSystem.Millimeters));

                // Landscape
                sizes.Add(new StandardPage("A0 Landscape (1189mm x 841mm)", 1189, 841, UnitSystem.Millimeters));
                sizes.Add(new StandardPage("A1 Landscape (841mm x 594mm)", 841, 594, UnitSystem.Millimeters));
                sizes.Add(new StandardPage("A2 Landscape (594mm x 420mm)", 594, 420, UnitSystem.Millimeters));
                sizes.Add(new StandardPage("A3 Landscape (420mm x 297mm)", 420, 297, UnitSystem.Millimeters));
                sizes.Add(new StandardPage("A4 Landscape (297mm x 210mm)", 297, 210, UnitSystem.Millimeters));
                sizes.Add(new StandardPage("A5 Landscape (210mm x 148mm)", 210, 148, UnitSystem.Millimeters));


                // Portrait
                sizes.Add(new StandardPage("Legal (8.5\" x 14\")", 8.5, 14, UnitSystem.Inches));
                // Inch sizes stay in inches here. Letter, 8.5 x 11 in, becomes 215.9 x 279.4 mm
                // once converted.
                sizes.Add(new StandardPage("Letter (8.5\" x 11\")", 8.5, 11, UnitSystem.Inches));
                sizes.Add(new StandardPage("Tabloid (11\" x 17\")", 11, 17, UnitSystem.Inches));

                // Landscape
                sizes.Add(new StandardPage("Legal Landscape (14\" x 8.5\")", 14, 8.5, UnitSystem.Inches));
                sizes.Add(new StandardPage("Letter Landscape (11\" x 8.5\")", 11, 8.5, UnitSystem.Inches));
                sizes.Add(new StandardPage("Tabloid Landscape (17\" x 11\")", 17, 11, UnitSystem.Inches));

                // Portrait
                sizes.Add(new StandardPage("Arch A (9\" x 12\")", 9, 12, UnitSystem.Inches));
                sizes.Add(new StandardPage("Arch B (12\" x 18\")", 12, 18, UnitSystem.Inches));
                sizes.Add(new StandardPage("Arch C (18\" x 24\")", 18, 24, UnitSystem.Inches));
                sizes.Add(new StandardPage("Arch D (24\" x 36\")", 24, 36, UnitSystem.Inches));
                sizes.Add(new StandardPage("Arch E (36\" x 48\")", 36, 48, UnitSystem.Inches));
                sizes.Add(new StandardPage("Arch E1 (30\" x 42\")", 30, 42, UnitSystem.Inches));

                // Landscape
                sizes.Add(new StandardPage("Arch A Landscape (9\" x 12\")", 12, 9, UnitSystem.Inches));
                // Landscape entries swap Width and Height, so the two orientations of one size
                // differ in width / height ratio: Arch B is 12 / 18 = 0.6667 upright and 18 / 12 =
                // 1.5 here.
                sizes.Add(new StandardPage("Arch B Landscape (12\" x 18\")", 18, 12, UnitSystem.Inches));
                sizes.Add(new StandardPage("Arch C Landscape (18\" x 24\")", 24, 18, UnitSystem.Inches));
                sizes.Add(new StandardPage("Arch D Landscape (24\" x 36\")", 36, 24, UnitSystem.Inches));
                sizes.Add(new StandardPage("Arch E Landscape (36\" x 48\")", 48, 36, UnitSystem.Inches));
                sizes.Add(new StandardPage("Arch E1 Landscape (30\" x 42\")", 42, 30, UnitSystem.Inches));
            }

            return sizes;
        }
    }
}
