/*
 * Checks how the plug-in is wired into the ribbon and how each wizard page validates, enables its
 * controls and acts before Next moves on. The tests click buttons and set controls much as a user
 * would. Ui.Dialogs collects the message boxes each click shows, and a page that shows a message
 * stays put. A second wizard on the same app is used to show that choices made in the first are
 * offered again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cadcorp.SIS.GisLink.Library;
using mmToDxf;
using Xunit;

namespace Tests
{
    public class WizardTests
    {
        [Fact]
        public void LoaderAddsTheDxfGroupAndButton()
        {
            SisApplication app = new SisApplication();
            new Loader(app);

            // Single also shows the loader reads RibbonGroup only once, since each read of that
            // property adds a new group.
            SisRibbonGroup group = app.RibbonGroups.Single();
            Assert.Equal("DXF", group.Text);
            Assert.NotNull(group.Icon);
            SisRibbonButton button = group.Controls.Single();
            Assert.Equal("DXF", button.Text);
            Assert.NotNull(button.Icon);
            Assert.Equal("Export to DXF", button.Help);
            Assert.StartsWith("Exports an area of selected overlays", button.Description);
        }

        [Fact]
        public void DxfButtonWarnsWithoutAMapWindowAndOpensTheWizardWithOne()
        {
            // Runs once with an app that has no map window and once with the sample map.
            foreach (SisApplication app in new[] { new SisApplication(), Ui.SampleApp() })
            {
                new Loader(app);
                MapManager manager = new MapManager(app);
                // The ribbon button's handler is called directly, with no sender, and the window
                // it opens is recorded by Dialogs.
                List<string> shown = Ui.Dialogs(() => app.RibbonGroups[0].Controls[0].Handler(null, new SisClickArgs(manager, new MapEditor(app))));

                Assert.Equal(app.Map == null ? "A map window must be current" : "FormAeroWizard", shown.Single());
                // In both cases the handler disposes the MapManager it was handed, so any later
                // call on it throws.
                Assert.Throws<ObjectDisposedException>(() => manager.GetInt(4, 0, "_nOverlay&"));
            }
        }
    
        [Fact]
        public void Page1ListsLiveOverlaysWithADatasetAndAllowsNextWhileOneIsTicked()
        {
            SisApplication app = Ui.SampleApp();
            // Setting this status on the third overlay keeps it out of the list, and the new
            // overlay has no dataset, so it is left out too. Only Roads and Buildings remain.
            app.Map.Overlays[2].Properties["_status&"] = 1;
            app.Map.Overlays.Add(new Overlay());
            using (Wizard wizard = new Wizard(app))
            {
                CheckedListBox list = wizard.Get<CheckedListBox>("checkedListBoxOverlays");
                Button next = wizard.Get<Button>("nextButton");
                Assert.Equal(new[] { "Roads", "Buildings" }, list.Items.Cast<string>());
                Assert.False(next.Enabled);

                list.SetItemChecked(1, true);
                // The selection is moved after each tick before the state of Next is read.
                list.SelectedIndex = 1;
                Assert.True(next.Enabled);
                list.SetItemChecked(1, false);
                list.SelectedIndex = 0;
                Assert.False(next.Enabled);

                // Check-all ticks every listed overlay, which is what lets Next move on to page 2.
                wizard.Get<CheckBox>("checkBoxCheckAll").Checked = true;
                Assert.Equal(2, list.CheckedItems.Count);
                Assert.Empty(wizard.Next());
                Assert.Equal("wizardPage2", wizard.Page);
            }
        }

        [Fact]
        public void Page2OffersThePolygonAndClipOnlyWhereTheyCanWorkAndBuildsTheLocus()
        {
            SisApplication app = Ui.SampleApp();
            MapManager map = new MapManager(app);
            using (Wizard wizard = Wizard.At(2, app))
            {
                RadioButton window = wizard.Get<RadioButton>("radioButtonUseCurrentWindow");
                RadioButton polygon = wizard.Get<RadioButton>("radioButtonUseSelectedPolygon");
                Assert.True(window.Checked);
                // The polygon option is enabled here because a map editor is present and the
                // sample map has a polygon selected.
                Assert.True(polygon.Enabled);
                Assert.True(wizard.Get<CheckBox>("checkBoxClip").Enabled);

                window.Checked = false;
                // With neither area option chosen, Next shows this message and stays on page 2.
                Assert.Equal(new[] { "Must select window or polygon" }, wizard.Next());
                Assert.Equal("wizardPage2", wizard.Page);

                polygon.Checked = true;
                Assert.Equal("Clip to selected polygon", wizard.Get<CheckBox>("checkBoxClip").Text);
                Assert.Empty(wizard.Next());
                // Leaving page 2 with the polygon area builds the spatial filter overlay. The two
                // scans of it return 1 and 0.
                Assert.Equal(1, map.ScanOverlay("found", 1, "", "dbDxfExporterSpatialFilter"));
                Assert.Equal(0, map.ScanOverlay("found", 0, "", "dbDxfExporterSpatialFilter"));
            }

            // Without a map editor, both the polygon option and clipping are disabled.
            using (Wizard wizard = Wizard.At(2, app, withEditor: false))
            {
                Assert.False(wizard.Get<RadioButton>("radioButtonUseSelectedPolygon").Enabled);
                Assert.False(wizard.Get<CheckBox>("checkBoxClip").Enabled);
                wizard.Get<RadioButton>("radioButtonUseCurrentWindow").Checked = true;
                Assert.Empty(wizard.Next());
                // The window area builds the filter overlay as well, and the same scan now returns
                // 2.
                Assert.Equal(2, map.ScanOverlay("found", 0, "", "dbDxfExporterSpatialFilter"));
            }

            // Only a Roads item is now selected, so there is no selected polygon and the polygon
            // option stays disabled.
            app.Map.Overlays[1].Dataset.Items[0].Selected = false;
            app.Map.Overlays[0].Dataset.Items[0].Selected = true;
            using (Wizard wizard = Wizard.At(2, app))
            {
                Assert.False(wizard.Get<RadioButton>("radioButtonUseSelectedPolygon").Enabled);
            }
        }

        [Fact]
        public void Page3WarnsOfAMissingTemplateOrLayerOption()
        {
            // Creates an existing temporary file to use as the template. Adding ".missing" to its
            // name gives a path with no file.
            string template = Path.GetTempFileName();
            using (Wizard wizard = Wizard.At(3, Ui.SampleApp()))
            {
                CheckBox useTemplate = wizard.Get<CheckBox>("checkBoxUseTemplate");
                TextBox path = wizard.Get<TextBox>("textBoxOwnTemplateLocation");
                Assert.True(wizard.Get<RadioButton>("radioButtonLayerItem").Checked);
                useTemplate.Checked = true;
                Assert.True(path.Enabled && wizard.Get<Button>("buttonBrowseTemplate").Enabled);
                path.Text = template + ".missing";
                Assert.Equal(new[] { "Template file not found" }, wizard.Next());

                // With no template and neither layer option chosen, page 3 shows this message
                // instead.
                useTemplate.Checked = false;
                wizard.Get<RadioButton>("radioButtonLayerItem").Checked = false;
                Assert.Equal(new[] { "Layer option not selected" }, wizard.Next());
                Assert.Equal("wizardPage3", wizard.Page);

                useTemplate.Checked = true;
                path.Text = template;
                // An existing template and the overlay layer option together let the wizard move
                // on to page 4.
                wizard.Get<RadioButton>("radioButtonLayerOverlay").Checked = true;
                Assert.Empty(wizard.Next());
                Assert.Equal("wizardPage4", wizard.Page);
            }
        }

        [Fact]
        public void Page4KeepsPointsForTextAndSymbolsAndSomeItemType()
        {
            using (Wizard wizard = Wizard.At(4, Ui.SampleApp()))
            {
                foreach (string name in new[] { "checkBoxIncludePoints", "checkBoxIncludeLinestrings", "checkBoxIncludePolygons" })
                {
                    wizard.Get<CheckBox>(name).Checked = false;
                }
                // The checks come in a set order: first that at least one of points, lines and
                // polygons is kept.
                Assert.Equal(new[] { "Cannot exclude points, linestrings and polygons" }, wizard.Next());

                wizard.Get<CheckBox>("checkBoxIncludePolygons").Checked = true;
                // Once polygons are back, annotation themes, which are ticked by default, still
                // need point items.
                Assert.Equal(new[] { "If you include annotation themes you must include point items" }, wizard.Next());

                wizard.Get<CheckBox>("checkBoxIncludeTextThemes").Checked = false;
                // Symbols are checked last, and they also need point items.
                Assert.Equal(new[] { "If you include symbols you must include point items" }, wizard.Next());
                Assert.Equal("wizardPage4", wizard.Page);
            }
        }

        [Fact]
        public void Page5AsksForAnExportFile()
        {
            using (Wizard wizard = Wizard.At(5, Ui.SampleApp()))
            {
                // On the last page the Next button reads "Export", and the default format is
                // AutoCAD 2013.
                Assert.Equal("Export", wizard.Get<Button>("nextButton").Text);
                Assert.Equal("AutoCAD 2013", wizard.Get<ComboBox>("comboBoxExportFormat").Text);
                Assert.Equal(new[] { "No export file selected" }, wizard.Next());
                Assert.Equal("wizardPage5", wizard.Page);
                // A failed export keeps the wizard visible. A successful one hides it.
                Assert.True(wizard.Form.Visible);
            }
        }

        [Fact]
        public void ChoicesAreOfferedAgainInTheNextWizard()
        {
            SisApplication app = Ui.SampleApp();
            string[] ticked = { "checkBoxClip", "checkBoxIncludeAttributes", "checkBoxTransform", "checkBoxScale" };
            string[] unticked = { "checkBoxIncludeSymbols", "checkBoxIncludeLinestrings", "checkBoxIncludeTextThemes" };
            // This wizard is closed without ever clicking Export, and its page 5 choices are only
            // set, never confirmed with Next.
            using (Wizard wizard = Wizard.At(2, app))
            {
                wizard.Get<RadioButton>("radioButtonUseSelectedPolygon").Checked = true;
                wizard.Get<CheckBox>("checkBoxClip").Checked = true;
                wizard.Next();
                wizard.Get<RadioButton>("radioButtonLayerOverlay").Checked = true;
                wizard.Next();
                wizard.Get<CheckBox>("checkBoxIncludeAttributes").Checked = true;
                wizard.Get<CheckBox>("checkBoxIncludeSymbols").Checked = false;
                wizard.Get<CheckBox>("checkBoxIncludeLinestrings").Checked = false;
                wizard.Get<CheckBox>("checkBoxIncludeTextThemes").Checked = false;
                wizard.Next();
                wizard.Get<CheckBox>("checkBoxTransform").Checked = true;
                wizard.Get<CheckBox>("checkBoxScale").Checked = true;
                wizard.Get<ComboBox>("comboBoxExportFormat").Text = "AutoCAD R14/LT98/LT97";
            }

            // A new wizard on the same app opens on page 5 with every choice made above, including
            // the export format.
            using (Wizard wizard = Wizard.At(5, app))
            {
                Assert.True(wizard.Get<RadioButton>("radioButtonUseSelectedPolygon").Checked);
                Assert.True(wizard.Get<RadioButton>("radioButtonLayerOverlay").Checked);
                Assert.All(ticked, name => Assert.True(wizard.Get<CheckBox>(name).Checked, name));
                Assert.All(unticked, name => Assert.False(wizard.Get<CheckBox>(name).Checked, name));
                Assert.Equal("AutoCAD R14/LT98/LT97", wizard.Get<ComboBox>("comboBoxExportFormat").Text);
            }
        }
    }
}
