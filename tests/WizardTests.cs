using System;
using System.Collections.Generic;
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
            foreach (SisApplication app in new[] { new SisApplication(), Ui.SampleApp() })
            {
                new Loader(app);
                MapManager manager = new MapManager(app);
                List<string> shown = Ui.Dialogs(() => app.RibbonGroups[0].Controls[0].Handler(null, new SisClickArgs(manager, new MapEditor(app))));

                Assert.Equal(app.Map == null ? "A map window must be current" : "FormAeroWizard", shown.Single());
                Assert.Throws<ObjectDisposedException>(() => manager.GetInt(4, 0, "_nOverlay&"));
            }
        }
    }
}
