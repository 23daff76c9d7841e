// The example program: it does the GIS host's part and no more. It loads the plug-in's DLL,
// creates the class marked [GisLinkProgram] with a SisApplication, shows the ribbon groups'
// buttons and on a click calls the button's handler with the map of the map file, if any.
// Usage: Host.exe PLUGIN.dll [MAP.json]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cadcorp.SIS.GisLink.Library;
using Newtonsoft.Json;

namespace Host
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            SisApplication app = new SisApplication();
            if (args.Length > 1)
            {
                app.Map = JsonConvert.DeserializeObject<Map>(File.ReadAllText(args[1]));
            }
            // The plug-in's own dependencies are found beside its DLL, whatever version they carry.
            string folder = Path.GetDirectoryName(Path.GetFullPath(args[0]));
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string path = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
            Type plugin = Assembly.LoadFrom(args[0]).GetTypes().First(t => t.IsDefined(typeof(GisLinkProgramAttribute), false));
            Activator.CreateInstance(plugin, app);

            Form window = new Form { Text = "GIS host", Width = 400, Height = 160 };
            FlowLayoutPanel ribbon = new FlowLayoutPanel { Dock = DockStyle.Fill };
            foreach (SisRibbonGroup group in app.RibbonGroups)
            {
                ribbon.Controls.Add(new Label { Text = group.Text, AutoSize = true });
                foreach (SisRibbonButton button in group.Controls)
                {
                    Button control = new Button { Name = button.Text, Text = button.Text, Image = button.Icon, AutoSize = true };
                    control.Click += (s, e) => button.Handler(button, new SisClickArgs(new MapManager(app), new MapEditor(app)));
                    ribbon.Controls.Add(control);
                }
            }
            window.Controls.Add(ribbon);
            Application.Run(window);
        }
    }
}
