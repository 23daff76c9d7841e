using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cadcorp.SIS.GisLink.Library;
using mmToDxf;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The wizard shown on a map, driven through its own controls.</summary>
    internal sealed class Wizard : IDisposable
    {
        public readonly FormAeroWizard Form;

        public Wizard(SisApplication app, bool withEditor = true)
        {
            Form = new FormAeroWizard(new MapManager(app), withEditor ? new MapEditor(app) : null);
            Form.Show();
        }

        /// <summary>The wizard on the given page, with every overlay ticked on page 1.</summary>
        public static Wizard At(int page, SisApplication app, bool withEditor = true)
        {
            Wizard wizard = new Wizard(app, withEditor);
            wizard.Get<CheckBox>("checkBoxCheckAll").Checked = true;
            for (int i = 1; i < page; i++)
            {
                Assert.Empty(wizard.Next());
            }
            return wizard;
        }

        public T Get<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true).Single();
        }

        public string Page
        {
            get { return Get<AeroWizard.WizardControl>("wizardControl1").SelectedPage.Name; }
        }

        /// <summary>Clicks Next; returns the messages shown meanwhile.</summary>
        public List<string> Next()
        {
            return Ui.Dialogs(() => Get<Button>("nextButton").PerformClick());
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }

    internal static class Ui
    {
        public static SisApplication SampleApp()
        {
            return new SisApplication { Map = JsonConvert.DeserializeObject<Map>(File.ReadAllText("sample-map.json")) };
        }

        /// <summary>
        /// Runs the action and closes each modal window that opens meanwhile; returns the text of
        /// each message box, or the type name of any other window.
        /// </summary>
        public static List<string> Dialogs(Action action)
        {
            List<string> seen = new List<string>();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        seen.Add(text != null ? (string)text.GetValue(form) : form.GetType().Name);
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return seen;
        }
    }
}
