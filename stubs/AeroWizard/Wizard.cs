// A small working replacement of the wizard control library: only the members that the
// plug-in's wizard form uses. One page is shown at a time, with a title above it and Back,
// Next and Cancel buttons below it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AeroWizard
{
    public class WizardPageConfirmEventArgs : CancelEventArgs
    {
    }

    public class WizardPage : Panel
    {
        private bool _allowNext = true;

        /// <summary>Raised by Next; a handler that sets Cancel keeps the wizard on this page.</summary>
        public event EventHandler<WizardPageConfirmEventArgs> Commit;

        public bool IsFinishPage { get; set; }

        public bool AllowNext
        {
            get { return _allowNext; }
            set
            {
                _allowNext = value;
                (Parent as WizardControl)?.UpdateButtons();
            }
        }

        internal bool OnCommit()
        {
            WizardPageConfirmEventArgs e = new WizardPageConfirmEventArgs();
            Commit?.Invoke(this, e);
            return !e.Cancel;
        }
    }

    public class WizardControl : Control, ISupportInitialize
    {
        private readonly Label _title = new Label { Dock = DockStyle.Top, Height = 40 };
        private readonly Panel _buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
        private readonly Button _back = new Button { Name = "backButton", Text = "Back", Left = 150, Top = 8 };
        private readonly Button _next = new Button { Name = "nextButton", Text = "Next", Left = 235, Top = 8 };
        private readonly Button _cancel = new Button { Name = "cancelButton", Text = "Cancel", Left = 320, Top = 8 };
        private string _finishButtonText = "Finish";

        public event EventHandler SelectedPageChanged;

        /// <summary>
        /// A plain list in this stub: only the pages already in it when EndInit runs are placed on
        /// the control and shown. AeroWizard's page collection instead puts each page on the
        /// control as it is added.
        /// </summary>
        public List<WizardPage> Pages { get; } = new List<WizardPage>();

        public WizardPage SelectedPage { get; private set; }

        public string Title
        {
            get { return _title.Text; }
            set { _title.Text = value; }
        }

        public string FinishButtonText
        {
            get { return _finishButtonText; }
            set
            {
                _finishButtonText = value;
                UpdateButtons();
            }
        }

        public WizardControl()
        {
            _buttons.Controls.AddRange(new Control[] { _back, _next, _cancel });
            Controls.Add(_title);
            Controls.Add(_buttons);
            _back.Click += (s, e) => Select(Pages.IndexOf(SelectedPage) - 1);
            _next.Click += (s, e) => Next();
            // Cancel closes the form at once. This stub has no Cancelling event, which in
            // AeroWizard lets a handler keep the wizard open.
            _cancel.Click += (s, e) => FindForm()?.Close();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            foreach (WizardPage page in Pages)
            {
                page.Dock = DockStyle.Fill;
                page.Visible = false;
                Controls.Add(page);
                page.BringToFront();
            }
            Select(0);
        }

        private void Next()
        {
            if (!SelectedPage.OnCommit())
            {
                return;
            }
            if (SelectedPage.IsFinishPage)
            {
                Form form = FindForm();
                form.DialogResult = DialogResult.OK;
                form.Close();
            }
            else
            {
                Select(Pages.IndexOf(SelectedPage) + 1);
            }
        }

        private void Select(int index)
        {
            if (SelectedPage != null)
            {
                SelectedPage.Visible = false;
            }
            SelectedPage = Pages[index];
            SelectedPage.Visible = true;
            SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            UpdateButtons();
        }

        internal void UpdateButtons()
        {
            if (SelectedPage == null)
            {
                return;
            }
            _back.Enabled = Pages.IndexOf(SelectedPage) > 0;
            _next.Enabled = SelectedPage.AllowNext;
            _next.Text = SelectedPage.IsFinishPage ? _finishButtonText : "Next";
        }
    }
}
