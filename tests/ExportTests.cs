/*
 * Drives the export wizard to its last page and reads the DXF it writes back into a small entity
 * list, so each test can check layers, coordinates, text heights, attribute values and the JSON
 * header kept on the file's second line. Export stores each "Key=Value" setting in the profile
 * under "GenericDxfExporter::Key$" before opening a wizard at page 5, so the wizard starts from
 * those choices. Every export overwrites the same temporary file. The same app is reused across
 * Export calls, so a later call sets back any choice an earlier call changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cadcorp.SIS.GisLink.Library;
using Xunit;

namespace Tests
{
    public class ExportTests
    {
        /// <summary>A DXF entity: its type, layer, points, text and attribute values.</summary>
        private class Entity
        {
            /// <summary>
            /// Height is kept as the raw string, so tests can compare its leading digits rather
            /// than a rounded double.
            /// </summary>
            public string Type, Layer, Text, Height;
            public List<double[]> Points = new List<double[]>();
            public List<string> Values = new List<string>();
        }

        private readonly string _file = Path.GetTempFileName();

        /// <summary>
        /// Reads the DXF as pairs of lines, a group code followed by its value, and stops before a
        /// lone trailing line. For example, POLYLINE, 8/Roads, VERTEX, 10/529800, 20/180000 gives
        /// one Roads entity whose first point is [529800, 180000].
        /// </summary>
        private static List<Entity> Read(string file)
        {
            string[] lines = File.ReadAllLines(file);
            List<Entity> entities = new List<Entity>();
            Entity entity = null;
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                string value = lines[i + 1];
                switch (lines[i])
                {
                    case "0":
                        // VERTEX and SEQEND keep the current entity, so a polyline's vertices add
                        // their points to the polyline itself. Any other entity type clears it, so
                        // its layer code is skipped.
                        if (value == "POINT" || value == "POLYLINE" || value == "TEXT") entities.Add(entity = new Entity { Type = value });
                        else if (value != "VERTEX" && value != "SEQEND") entity = null;
                        break;
                    // Only the first layer code is kept, so a vertex's own layer code cannot
                    // replace the polyline's layer.
                    case "8": if (entity != null && entity.Layer == null) entity.Layer = value; break;
                    // Code 10 starts a new point with y set to 0, and the code 20 that follows
                    // fills in that y.
                    case "10": entity.Points.Add(new[] { Double.Parse(value, CultureInfo.InvariantCulture), 0 }); break;
                    case "20": entity.Points.Last()[1] = Double.Parse(value, CultureInfo.InvariantCulture); break;
                    case "1": entity.Text = value; break;
                    case "40": entity.Height = value; break;
                    // Group code 1000 is an extended-data string, so each attribute value of an
                    // entity lands in Values in the order it is written.
                    case "1000": entity.Values.Add(value); break;
                }
            }
            return entities;
        }

        /// <summary>
        /// Exports the sample map's overlays, all ticked, with the choices that the given
        /// settings offer, and reads the file back.
        /// </summary>
        private List<Entity> Export(SisApplication app, params string[] settings)
        {
            foreach (string setting in settings)
            {
                string[] pair = setting.Split('=');
                new MapManager(app).SetProfileStr("GenericDxfExporter::" + pair[0] + "$", pair[1]);
            }
            using (Wizard wizard = Wizard.At(5, app))
            {
                wizard.Get<TextBox>("textBoxSingleFile").Text = _file;
                wizard.Next();
            }
            return Read(_file);
        }

        /// <summary>
        /// Returns the first point of the first entity on the layer, and throws if that layer has
        /// no entity.
        /// </summary>
        private static double[] Start(List<Entity> entities, string layer)
        {
            return entities.First(e => e.Layer == layer).Points[0];
        }

        [Fact]
        public void ExportsTheTickedOverlaysInTheWindowAndRestoresTheMap()
        {
            SisApplication app = Ui.SampleApp();
            // Marks the second overlay so the test can check that the export leaves this status
            // alone.
            app.Map.Overlays[1].Properties["_status&"] = 2;
            using (Wizard wizard = new Wizard(app))
            {
                CheckedListBox overlays = wizard.Get<CheckedListBox>("checkedListBoxOverlays");
                overlays.SetItemChecked(1, true);
                overlays.SetItemChecked(2, true);
                overlays.SelectedIndex = 2;
                for (int page = 1; page < 5; page++)
                {
                    Assert.Empty(wizard.Next());
                }
                wizard.Get<TextBox>("textBoxSingleFile").Text = _file;
                // The export still completes despite this message, because the wizard hides
                // afterwards and the file is read below.
                Assert.Equal(new[] { "The following feature code is not in the feature table:\n\n2002" }, wizard.Next());
                Assert.False(wizard.Form.Visible);
            }

            List<Entity> entities = Read(_file);
            Assert.Equal("{\"attributes\":\"false\",\"itemlayer\":\"true\",\"version\":\"2013\"}", File.ReadLines(_file).ElementAt(1));
            // Eight entities in all. Some are placed on layer "0" rather than on their overlay's
            // name, as the Library label shows further down.
            Assert.Equal(new[] { "0", "0", "Buildings", "Buildings", "Trees", "Trees", "Trees", "Trees" }, entities.Select(e => e.Layer).OrderBy(l => l));
            Entity label = entities.Single(e => e.Type == "TEXT" && e.Text == "Town Hall");
            Assert.Equal(new[] { 530075.0, 180075 }, label.Points.Single());
            Assert.Equal("Buildings", label.Layer);
            Assert.StartsWith("4.409722", label.Height);
            Assert.Equal("0", entities.Single(e => e.Text == "Library").Layer);
            Assert.Equal(new[] { 530149.0, 180119 }, Start(entities, "Trees"));

            // Overlays 0 and 2 report 3 while overlay 1 keeps the 2 set above, and the map is
            // flagged for a redraw.
            Assert.Equal(new[] { 3, 2, 3 }, app.Map.Overlays.Select(o => Convert.ToInt32(o.Properties["_status&"])));
            Assert.Equal(1, new MapManager(app).GetInt(4, 0, "_bRedraw&"));
        }

        [Fact]
        public void KeepsTheExportOverlayWhenAskedTo()
        {
            SisApplication app = Ui.SampleApp();
            using (Wizard wizard = Wizard.At(5, app))
            {
                wizard.Get<TextBox>("textBoxSingleFile").Text = _file;
                wizard.Get<CheckBox>("checkBoxRetainExportOverlay").Checked = true;
                wizard.Next();
            }
            Assert.Equal("ExportDxf", app.Map.Overlays.Last().Properties["_name$"]);
            // The sample map's three overlays plus the retained ExportDxf overlay make four.
            Assert.Equal(4, app.Map.Overlays.Count);
        }

        [Fact]
        public void ExportsOnlyWhatMeetsTheSelectedPolygonAndClipsToTheWindow()
        {
            SisApplication app = Ui.SampleApp();
            // With the selected polygon as the area, only two Buildings items are written.
            Assert.Equal(new[] { "Buildings", "Buildings" }, Export(app, "Area=Polygon").Select(e => e.Layer));

            List<Entity> window = Export(app, "Area=Window");
            // Window export writes the Roads line from its unclipped start, and nothing lies east
            // of x 531000.
            Assert.Equal(new[] { 529800.0, 180000 }, Start(window, "Roads"));
            Assert.DoesNotContain(window, e => e.Points.Any(p => p[0] > 531000));

            // Area is still Window from the previous call, so clipping cuts the Roads line to the
            // window. It then starts at x 529900 instead of 529800 and ends at x 530300.
            List<Entity> clipped = Export(app, "Clip=Yes");
            Assert.Equal(new[] { 529900.0, 180000 }, Start(clipped, "Roads"));
            Assert.Equal(530300, clipped.Single(e => e.Layer == "Roads").Points.Last()[0]);
            Assert.Equal(530300, clipped.First(e => e.Layer == "0").Points.Max(p => p[0]));
        }

        [Fact]
        public void LayersByOverlayName()
        {
            // With layers taken from overlay names, the Library label moves from layer "0" to
            // Buildings.
            List<Entity> entities = Export(Ui.SampleApp(), "LayerByItem=No");
            Assert.Equal(new[] { "Buildings", "Roads", "Trees" }, entities.Select(e => e.Layer).Distinct().OrderBy(l => l));
            Assert.Equal("Buildings", entities.Single(e => e.Text == "Library").Layer);
        }

        [Fact]
        public void LeavesOutTheUntickedItemTypes()
        {
            SisApplication app = Ui.SampleApp();
            List<Entity> entities = Export(app, "IncludeLines=No", "IncludePolygons=No");
            Assert.Equal(new[] { "Trees" }, entities.Select(e => e.Layer).Distinct());

            // IncludeLines and IncludePolygons are set back to Yes here, otherwise the first
            // call's No would still apply.
            entities = Export(app, "IncludeLines=Yes", "IncludePolygons=Yes", "IncludePoints=No", "IncludeText=No", "IncludeSymbols=No");
            Assert.DoesNotContain(entities, e => e.Layer == "Trees" || e.Type == "TEXT");
            Assert.Contains(entities, e => e.Layer == "Buildings");
        }

        [Fact]
        public void WritesTheAttributesFormattedAndKeepsTheShapedPoints()
        {
            List<Entity> entities = Export(Ui.SampleApp(), "IncludeAttributes=Yes");
            Assert.Contains("\"attributes\":\"true\"", File.ReadLines(_file).ElementAt(1));
            // Values follow the attribute columns in order: a date comes out as 01/06/1902, a
            // boolean as True, and a missing value as an empty string.
            Assert.Equal(new[] { "Town Hall", "", "01/06/1902", "True", "" }, entities.First(e => e.Layer == "Buildings").Values);
            Assert.Equal(new[] { "Mill Lane", "1", "", "", "" }, entities.Single(e => e.Layer == "Paths").Values);
            // The tree is found by its x coordinate alone, and its last attribute value is "8".
            Entity tree = entities.Single(e => e.Type == "POINT" && e.Points[0][0] == 530020);
            Assert.Equal("Trees", tree.Layer);
            Assert.Equal("8", tree.Values.Last());
        }

        [Fact]
        public void NamesTheTemplateAndLeavesOutAttributes()
        {
            // Template path built under the temporary folder, holding an empty file.
            string template = Path.Combine(Path.GetTempPath(), "dxf\\template.dxf");
            File.WriteAllText(template, "");
            using (Wizard wizard = Wizard.At(3, Ui.SampleApp()))
            {
                wizard.Get<CheckBox>("checkBoxUseTemplate").Checked = true;
                wizard.Get<TextBox>("textBoxOwnTemplateLocation").Text = template;
                wizard.Next();
                // Attributes are ticked on page 4, yet the header below reports "false" and no
                // entity carries values, because a template is in use.
                wizard.Get<CheckBox>("checkBoxIncludeAttributes").Checked = true;
                wizard.Next();
                wizard.Get<TextBox>("textBoxSingleFile").Text = _file;
                wizard.Next();
            }
            // Backslashes in the path are doubled, as JSON escaping requires.
            Assert.Equal("{\"attributes\":\"false\",\"itemlayer\":\"true\",\"version\":\"2013\",\"TemplateFile\":\"" + template.Replace("\\", "\\\\")
                + "\",\"CopyUsedTemplateElementsOnly\":\"false\"}", File.ReadLines(_file).ElementAt(1));
            Assert.All(Read(_file), e => Assert.Empty(e.Values));
        }

        [Fact]
        public void NamesTheVersionOfEachFormat()
        {
            SisApplication app = Ui.SampleApp();
            string[] formats = { "AutoCAD R12/LT2", "AutoCAD R13/LT95", "AutoCAD R14/LT98/LT97", "AutoCAD 2000", "AutoCAD 2004/05/06", "AutoCAD 2007/08", "AutoCAD 2010", "AutoCAD 2013" };
            string[] versions = { "12", "13", "14", "2000", "2004", "2007", "2010", "2013" };
            for (int i = 0; i < formats.Length; i++)
            {
                // Each format chosen in the combo box maps to the short version name that ends the
                // header line.
                Export(app, "ExportFormat=" + formats[i]);
                Assert.EndsWith(",\"version\":\"" + versions[i] + "\"}", File.ReadLines(_file).ElementAt(1));
            }
        }

        [Fact]
        public void MovesTheBottomLeftToTheOriginAndScalesToMillimetres()
        {
            SisApplication app = Ui.SampleApp();
            // Transform subtracts the window's bottom-left corner (529800, 179950), so the Roads
            // start (529800, 180000) becomes (0, 50).
            Assert.Equal(new[] { 0.0, 50 }, Start(Export(app, "Transform=Yes"), "Roads"));
            // Scale alone multiplies by 1000, for example 529800 becomes 529800000.
            Assert.Equal(new[] { 529800000.0, 180000000 }, Start(Export(app, "Transform=No", "Scale=Yes"), "Roads"));
            List<Entity> millimetres = Export(app, "Transform=Yes", "Scale=Yes");
            // Both together shift first and then scale: (0, 50) becomes (0, 50000).
            Assert.Equal(new[] { 0.0, 50000 }, Start(millimetres, "Roads"));
            Entity label = millimetres.Single(e => e.Text == "Town Hall");
            // The label at (530075, 180075) becomes ((530075 − 529800) × 1000, (180075 − 179950) ×
            // 1000) = (275000, 125000), and its height 4.409722 becomes 4409.722.
            Assert.Equal(new[] { 275000.0, 125000 }, label.Points.Single());
            Assert.StartsWith("4409.722", label.Height);
        }
    }
}
