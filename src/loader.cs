using System.Windows.Forms;
using Cadcorp.SIS.GisLink.Library;
using CadcorpDbDxfExporter.Properties;
using System.Net;

namespace mmToDxf
{
    [GisLinkProgramAttribute("Generic DXF Exporter")]
    public class Loader
    {
        private static SisApplication _SISApplication;

        public static SisApplication sisApp
        {
            get { return _SISApplication; }
        }

        public Loader (SisApplication SISApplication)
        {
            _SISApplication = SISApplication;

            //We want to add a sub-menu to the GisLink toolbar - the best way to do that is to create a new Ribbon group, which will encapsulate 
            //this newly created sub-menu.
            SisRibbonGroup newGroup = _SISApplication.RibbonGroup;
            newGroup.Text = "DXF";

            //Set a nice image for the menu
            newGroup.Icon = Resources.AComExport;

            //We can now populate the menu.
            SisRibbonButton navButton = new SisRibbonButton("DXF", new SisClickHandler(exportDxf));
            navButton.LargeImage = true;
            // Zero minimum and -1 maximum let the button work with any number of selected items,
            // including none.
            navButton.MinSelection = 0;
            navButton.MaxSelection = -1;
            navButton.Help = "Export to DXF";
            navButton.Description = "Exports an area of selected overlays to a DXF file. Specifically designed for datasets held in databases.";
            navButton.Icon = Resources.AComExport;
            newGroup.Controls.Add(navButton);

            // do debuggery thing
            if (Dns.GetHostName() == "devhost.example")
            {
                SisRibbonButton debuggerButton = new SisRibbonButton("debugger", new SisClickHandler(debuggerRoutine));
                newGroup.Controls.Add(debuggerButton);
            }
        }

        private void exportDxf(object sender, SisClickArgs e)
        {
            // is the current window a map window?
            string wtype = e.MapManager.GetStr(FormAeroWizard.SisApp, 0, "_class$");
            // Any other window class, or none, means there is no map to export from.
            if (wtype != "SisWndDisplay")
            {
                // An owner form set TopMost keeps the warning above the host application's window.
                Form dummyForm = new Form();
                dummyForm.TopMost = true;

                // show message box
                MessageBox.Show(dummyForm, "A map window must be current", "DXF Exporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                dummyForm.Dispose();
            }
            else
            {
                // load form for saving theme
                Form frm = new FormAeroWizard(e.MapManager, e.MapEditor);
                frm.StartPosition = FormStartPosition.CenterScreen;
                // Modal, so the map manager stays valid until the wizard closes.
                frm.ShowDialog();
                frm.Dispose();
            }

            // Runs on both branches so the map manager handed to the handler is always released.
            e.MapManager.Dispose();
        }

        private void debuggerRoutine(object sender, SisClickArgs e)
        {
            System.Diagnostics.Debugger.Launch();

            // Released here as well, after the debugger prompt returns.
            e.MapManager.Dispose();
        }
    }
}
