using System;
using System.Windows.Forms;
using AeroWizard;
namespace mmToDxf {
    partial class FormAeroWizard {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private AeroWizard.WizardControl wizardControl1;
        private AeroWizard.WizardPage wizardPage1;
        private CheckBox checkBoxCheckAll;
        private CheckedListBox checkedListBoxOverlays;
        private Label label1;
        private WizardPage wizardPage2;
        private Label label2;
        private CheckBox checkBoxClip;
        private RadioButton radioButtonUseSelectedPolygon;
        private RadioButton radioButtonUseCurrentWindow;
        private WizardPage wizardPage3;
        private Label label3;
        private CheckBox checkBoxUseTemplate;
        private RadioButton radioButtonLayerOverlay;
        private RadioButton radioButtonLayerItem;
        private Button buttonBrowseTemplate;
        private TextBox textBoxOwnTemplateLocation;
        private WizardPage wizardPage4;
        private Label label4;
        private CheckBox checkBoxIncludeSymbols;
        private GroupBox groupBox1;
        private CheckBox checkBoxIncludePoints;
        private CheckBox checkBoxIncludeLinestrings;
        private CheckBox checkBoxIncludePolygons;
        private CheckBox checkBoxIncludeAttributes;
        private CheckBox checkBoxIncludeTextThemes;
        private WizardPage wizardPage5;
        private Label label5;
        private CheckBox checkBoxRetainExportOverlay;
        private CheckBox checkBoxTransform;
        private Label labelFile;
        private Button buttonBrowseExportFile;
        private CheckBox checkBoxScale;
        private TextBox textBoxSingleFile;
        private Label labelFormat;
        private System.Windows.Forms.ComboBox comboBoxExportFormat;
        private System.Windows.Forms.Panel informationBoxFinish;
        private System.Windows.Forms.Label labelInfo;
        public Label labelIcon;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) 
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() 
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAeroWizard));
            this.wizardControl1 = new AeroWizard.WizardControl();
            this.wizardPage1 = new AeroWizard.WizardPage();
            this.checkBoxCheckAll = new System.Windows.Forms.CheckBox();
            this.checkedListBoxOverlays = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.wizardPage2 = new AeroWizard.WizardPage();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxClip = new System.Windows.Forms.CheckBox();
            this.radioButtonUseSelectedPolygon = new System.Windows.Forms.RadioButton();
            this.radioButtonUseCurrentWindow = new System.Windows.Forms.RadioButton();
            this.wizardPage3 = new AeroWizard.WizardPage();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxUseTemplate = new System.Windows.Forms.CheckBox();
            this.radioButtonLayerOverlay = new System.Windows.Forms.RadioButton();
            this.radioButtonLayerItem = new System.Windows.Forms.RadioButton();
            this.buttonBrowseTemplate = new System.Windows.Forms.Button();
            this.textBoxOwnTemplateLocation = new System.Windows.Forms.TextBox();
            this.wizardPage4 = new AeroWizard.WizardPage();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxIncludeSymbols = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxIncludePoints = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeLinestrings = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludePolygons = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeAttributes = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeTextThemes = new System.Windows.Forms.CheckBox();
            this.wizardPage5 = new AeroWizard.WizardPage();
            this.label5 = new System.Windows.Forms.Label();
            this.informationBoxFinish = new System.Windows.Forms.Panel();
            this.labelIcon = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            this.checkBoxRetainExportOverlay = new System.Windows.Forms.CheckBox();
            this.checkBoxTransform = new System.Windows.Forms.CheckBox();
            this.labelFile = new System.Windows.Forms.Label();
            this.buttonBrowseExportFile = new System.Windows.Forms.Button();
            this.checkBoxScale = new System.Windows.Forms.CheckBox();
            this.textBoxSingleFile = new System.Windows.Forms.TextBox();
            this.labelFormat = new System.Windows.Forms.Label();
            this.comboBoxExportFormat = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardPage1.SuspendLayout();
            this.wizardPage2.SuspendLayout();
            this.wizardPage3.SuspendLayout();
            this.wizardPage4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.wizardPage5.SuspendLayout();
            this.informationBoxFinish.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            this.wizardControl1.Location = new System.Drawing.Point(0, 0);
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.Pages.Add(this.wizardPage1);
            this.wizardControl1.Pages.Add(this.wizardPage2);
            this.wizardControl1.Pages.Add(this.wizardPage3);
            this.wizardControl1.Pages.Add(this.wizardPage4);
            this.wizardControl1.Pages.Add(this.wizardPage5);
            this.wizardControl1.Size = new System.Drawing.Size(405, 443);
            this.wizardControl1.TabIndex = 0;
            this.wizardControl1.SelectedPageChanged += new System.EventHandler(this.wizardControl1_SelectedPageChanged);
            // 
            // wizardPage1
            // 
            this.wizardPage1.Controls.Add(this.checkBoxCheckAll);
            this.wizardPage1.Controls.Add(this.checkedListBoxOverlays);
            this.wizardPage1.Controls.Add(this.label1);
            this.wizardPage1.Name = "wizardPage1";
            this.wizardPage1.Size = new System.Drawing.Size(358, 290);
            this.wizardPage1.TabIndex = 0;
            this.wizardPage1.Text = " ";
            this.wizardPage1.Commit += new System.EventHandler<AeroWizard.WizardPageConfirmEventArgs>(this.wizardPage1_BeforeMoveNext);
            // 
            // checkBoxCheckAll
            // 
            this.checkBoxCheckAll.AutoSize = true;
            this.checkBoxCheckAll.Location = new System.Drawing.Point(34, 220);
            this.checkBoxCheckAll.Name = "checkBoxCheckAll";
            this.checkBoxCheckAll.Size = new System.Drawing.Size(60, 19);
            this.checkBoxCheckAll.TabIndex = 4;
            this.checkBoxCheckAll.Text = "tick all";
            this.checkBoxCheckAll.UseVisualStyleBackColor = true;
            this.checkBoxCheckAll.CheckedChanged += new System.EventHandler(this.checkBoxCheckAll_CheckedChanged);
            // 
            // checkedListBoxOverlays
            // 
            this.checkedListBoxOverlays.CheckOnClick = true;
            this.checkedListBoxOverlays.FormattingEnabled = true;
            this.checkedListBoxOverlays.Location = new System.Drawing.Point(34, 30);
            this.checkedListBoxOverlays.Name = "checkedListBoxOverlays";
            this.checkedListBoxOverlays.Size = new System.Drawing.Size(278, 184);
            this.checkedListBoxOverlays.TabIndex = 3;
            this.checkedListBoxOverlays.Click += new System.EventHandler(this.checkedListBoxOverlays_SelectedValueChanged);
            this.checkedListBoxOverlays.SelectedValueChanged += new System.EventHandler(this.checkedListBoxOverlays_SelectedValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(242, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select overlay(s) to export to a single DXF file";
            // 
            // wizardPage2
            // 
            this.wizardPage2.Controls.Add(this.label2);
            this.wizardPage2.Controls.Add(this.checkBoxClip);
            this.wizardPage2.Controls.Add(this.radioButtonUseSelectedPolygon);
            this.wizardPage2.Controls.Add(this.radioButtonUseCurrentWindow);
            this.wizardPage2.Name = "wizardPage2";
            this.wizardPage2.Size = new System.Drawing.Size(358, 290);
            this.wizardPage2.TabIndex = 1;
            this.wizardPage2.Text = " ";
            this.wizardPage2.Commit += new System.EventHandler<AeroWizard.WizardPageConfirmEventArgs>(this.wizardPage2_BeforeMoveNext);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(30, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(197, 15);
            this.label2.TabIndex = 7;
            this.label2.Text = "Refine the spatial selection to export";
            // 
            // checkBoxClip
            // 
            this.checkBoxClip.AutoSize = true;
            this.checkBoxClip.Location = new System.Drawing.Point(34, 128);
            this.checkBoxClip.Name = "checkBoxClip";
            this.checkBoxClip.Size = new System.Drawing.Size(167, 19);
            this.checkBoxClip.TabIndex = 6;
            this.checkBoxClip.Text = "Clip to window or polygon";
            this.checkBoxClip.UseVisualStyleBackColor = true;
            // 
            // radioButtonUseSelectedPolygon
            // 
            this.radioButtonUseSelectedPolygon.AutoSize = true;
            this.radioButtonUseSelectedPolygon.Location = new System.Drawing.Point(34, 83);
            this.radioButtonUseSelectedPolygon.Name = "radioButtonUseSelectedPolygon";
            this.radioButtonUseSelectedPolygon.Size = new System.Drawing.Size(291, 19);
            this.radioButtonUseSelectedPolygon.TabIndex = 5;
            this.radioButtonUseSelectedPolygon.TabStop = true;
            this.radioButtonUseSelectedPolygon.Text = "items within and intersecting the selected polygon";
            this.radioButtonUseSelectedPolygon.UseVisualStyleBackColor = true;
            this.radioButtonUseSelectedPolygon.CheckedChanged += new System.EventHandler(this.radioButtonUseCurrentWindow_CheckedChanged);
            // 
            // radioButtonUseCurrentWindow
            // 
            this.radioButtonUseCurrentWindow.AutoSize = true;
            this.radioButtonUseCurrentWindow.Location = new System.Drawing.Point(34, 51);
            this.radioButtonUseCurrentWindow.Name = "radioButtonUseCurrentWindow";
            this.radioButtonUseCurrentWindow.Size = new System.Drawing.Size(284, 19);
            this.radioButtonUseCurrentWindow.TabIndex = 4;
            this.radioButtonUseCurrentWindow.TabStop = true;
            this.radioButtonUseCurrentWindow.Text = "items within and intersecting the current window";
            this.radioButtonUseCurrentWindow.UseVisualStyleBackColor = true;
            this.radioButtonUseCurrentWindow.CheckedChanged += new System.EventHandler(this.radioButtonUseCurrentWindow_CheckedChanged);
            // 
            // wizardPage3
            // 
            this.wizardPage3.Controls.Add(this.label3);
            this.wizardPage3.Controls.Add(this.checkBoxUseTemplate);
            this.wizardPage3.Controls.Add(this.radioButtonLayerOverlay);
            this.wizardPage3.Controls.Add(this.radioButtonLayerItem);
            this.wizardPage3.Controls.Add(this.buttonBrowseTemplate);
            this.wizardPage3.Controls.Add(this.textBoxOwnTemplateLocation);
            this.wizardPage3.Name = "wizardPage3";
            this.wizardPage3.Size = new System.Drawing.Size(358, 290);
            this.wizardPage3.TabIndex = 2;
            this.wizardPage3.Text = " ";
            this.wizardPage3.Commit += new System.EventHandler<AeroWizard.WizardPageConfirmEventArgs>(this.wizardPage3_BeforeMoveNext);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(30, 2);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(168, 15);
            this.label3.TabIndex = 6;
            this.label3.Text = "Layering and template options";
            // 
            // checkBoxUseTemplate
            // 
            this.checkBoxUseTemplate.AutoSize = true;
            this.checkBoxUseTemplate.Location = new System.Drawing.Point(34, 128);
            this.checkBoxUseTemplate.Name = "checkBoxUseTemplate";
            this.checkBoxUseTemplate.Size = new System.Drawing.Size(123, 19);
            this.checkBoxUseTemplate.TabIndex = 5;
            this.checkBoxUseTemplate.Text = "Use a template file";
            this.checkBoxUseTemplate.UseVisualStyleBackColor = true;
            this.checkBoxUseTemplate.CheckedChanged += new System.EventHandler(this.checkBoxUseTemplate_CheckedChanged);
            // 
            // radioButtonLayerOverlay
            // 
            this.radioButtonLayerOverlay.AutoSize = true;
            this.radioButtonLayerOverlay.Location = new System.Drawing.Point(34, 83);
            this.radioButtonLayerOverlay.Name = "radioButtonLayerOverlay";
            this.radioButtonLayerOverlay.Size = new System.Drawing.Size(178, 19);
            this.radioButtonLayerOverlay.TabIndex = 1;
            this.radioButtonLayerOverlay.TabStop = true;
            this.radioButtonLayerOverlay.Text = "layer dxf file by overlay name";
            this.radioButtonLayerOverlay.UseVisualStyleBackColor = true;
            // 
            // radioButtonLayerItem
            // 
            this.radioButtonLayerItem.AutoSize = true;
            this.radioButtonLayerItem.Location = new System.Drawing.Point(34, 51);
            this.radioButtonLayerItem.Name = "radioButtonLayerItem";
            this.radioButtonLayerItem.Size = new System.Drawing.Size(236, 19);
            this.radioButtonLayerItem.TabIndex = 0;
            this.radioButtonLayerItem.TabStop = true;
            this.radioButtonLayerItem.Text = "layer dxf file by item / feature table layer";
            this.radioButtonLayerItem.UseVisualStyleBackColor = true;
            // 
            // buttonBrowseTemplate
            // 
            this.buttonBrowseTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowseTemplate.Enabled = false;
            this.buttonBrowseTemplate.Location = new System.Drawing.Point(276, 153);
            this.buttonBrowseTemplate.Name = "buttonBrowseTemplate";
            this.buttonBrowseTemplate.Size = new System.Drawing.Size(60, 23);
            this.buttonBrowseTemplate.TabIndex = 4;
            this.buttonBrowseTemplate.Text = "Browse";
            this.buttonBrowseTemplate.UseVisualStyleBackColor = true;
            this.buttonBrowseTemplate.Click += new System.EventHandler(this.buttonBrowseTemplate_Click);
            // 
            // textBoxOwnTemplateLocation
            // 
            this.textBoxOwnTemplateLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxOwnTemplateLocation.Enabled = false;
            this.textBoxOwnTemplateLocation.Location = new System.Drawing.Point(54, 153);
            this.textBoxOwnTemplateLocation.Name = "textBoxOwnTemplateLocation";
            this.textBoxOwnTemplateLocation.Size = new System.Drawing.Size(216, 23);
            this.textBoxOwnTemplateLocation.TabIndex = 3;
            // 
            // wizardPage4
            // 
            this.wizardPage4.Controls.Add(this.label4);
            this.wizardPage4.Controls.Add(this.checkBoxIncludeSymbols);
            this.wizardPage4.Controls.Add(this.groupBox1);
            this.wizardPage4.Controls.Add(this.checkBoxIncludeAttributes);
            this.wizardPage4.Controls.Add(this.checkBoxIncludeTextThemes);
            this.wizardPage4.Name = "wizardPage4";
            this.wizardPage4.Size = new System.Drawing.Size(358, 290);
            this.wizardPage4.TabIndex = 3;
            this.wizardPage4.Text = " ";
            this.wizardPage4.Commit += new System.EventHandler<AeroWizard.WizardPageConfirmEventArgs>(this.wizardPage4_BeforeMoveNext);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(30, 2);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(112, 15);
            this.label4.TabIndex = 9;
            this.label4.Text = "File content options";
            // 
            // checkBoxIncludeSymbols
            // 
            this.checkBoxIncludeSymbols.AutoSize = true;
            this.checkBoxIncludeSymbols.Location = new System.Drawing.Point(34, 76);
            this.checkBoxIncludeSymbols.Name = "checkBoxIncludeSymbols";
            this.checkBoxIncludeSymbols.Size = new System.Drawing.Size(188, 19);
            this.checkBoxIncludeSymbols.TabIndex = 7;
            this.checkBoxIncludeSymbols.Text = "Include symbols at point items";
            this.checkBoxIncludeSymbols.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxIncludePoints);
            this.groupBox1.Controls.Add(this.checkBoxIncludeLinestrings);
            this.groupBox1.Controls.Add(this.checkBoxIncludePolygons);
            this.groupBox1.Location = new System.Drawing.Point(11, 143);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(324, 105);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Item types";
            // 
            // checkBoxIncludePoints
            // 
            this.checkBoxIncludePoints.AutoSize = true;
            this.checkBoxIncludePoints.Location = new System.Drawing.Point(23, 27);
            this.checkBoxIncludePoints.Name = "checkBoxIncludePoints";
            this.checkBoxIncludePoints.Size = new System.Drawing.Size(224, 19);
            this.checkBoxIncludePoints.TabIndex = 10;
            this.checkBoxIncludePoints.Text = "Include point items in the DXF output";
            this.checkBoxIncludePoints.UseVisualStyleBackColor = true;
            // 
            // checkBoxIncludeLinestrings
            // 
            this.checkBoxIncludeLinestrings.AutoSize = true;
            this.checkBoxIncludeLinestrings.Location = new System.Drawing.Point(23, 50);
            this.checkBoxIncludeLinestrings.Name = "checkBoxIncludeLinestrings";
            this.checkBoxIncludeLinestrings.Size = new System.Drawing.Size(245, 19);
            this.checkBoxIncludeLinestrings.TabIndex = 11;
            this.checkBoxIncludeLinestrings.Text = "Include linestring items in the DXF output";
            this.checkBoxIncludeLinestrings.UseVisualStyleBackColor = true;
            // 
            // checkBoxIncludePolygons
            // 
            this.checkBoxIncludePolygons.AutoSize = true;
            this.checkBoxIncludePolygons.Location = new System.Drawing.Point(23, 73);
            this.checkBoxIncludePolygons.Name = "checkBoxIncludePolygons";
            this.checkBoxIncludePolygons.Size = new System.Drawing.Size(240, 19);
            this.checkBoxIncludePolygons.TabIndex = 12;
            this.checkBoxIncludePolygons.Text = "Include polygon items in the DXF output";
            this.checkBoxIncludePolygons.UseVisualStyleBackColor = true;
            this.checkBoxIncludePolygons.CheckedChanged += new System.EventHandler(this.checkBoxIncludePolygons_CheckedChanged);
            // 
            // checkBoxIncludeAttributes
            // 
            this.checkBoxIncludeAttributes.AutoSize = true;
            this.checkBoxIncludeAttributes.Location = new System.Drawing.Point(34, 101);
            this.checkBoxIncludeAttributes.Name = "checkBoxIncludeAttributes";
            this.checkBoxIncludeAttributes.Size = new System.Drawing.Size(118, 19);
            this.checkBoxIncludeAttributes.TabIndex = 8;
            this.checkBoxIncludeAttributes.Text = "Include attributes";
            this.checkBoxIncludeAttributes.UseVisualStyleBackColor = true;
            this.checkBoxIncludeAttributes.CheckedChanged += new System.EventHandler(this.checkBoxIncludeAttributes_CheckedChanged);
            // 
            // checkBoxIncludeTextThemes
            // 
            this.checkBoxIncludeTextThemes.AutoSize = true;
            this.checkBoxIncludeTextThemes.Location = new System.Drawing.Point(34, 51);
            this.checkBoxIncludeTextThemes.Name = "checkBoxIncludeTextThemes";
            this.checkBoxIncludeTextThemes.Size = new System.Drawing.Size(219, 19);
            this.checkBoxIncludeTextThemes.TabIndex = 6;
            this.checkBoxIncludeTextThemes.Text = "Include text from annotation themes";
            this.checkBoxIncludeTextThemes.UseVisualStyleBackColor = true;
            // 
            // wizardPage5
            // 
            this.wizardPage5.Controls.Add(this.label5);
            this.wizardPage5.Controls.Add(this.informationBoxFinish);
            this.wizardPage5.Controls.Add(this.checkBoxRetainExportOverlay);
            this.wizardPage5.Controls.Add(this.checkBoxTransform);
            this.wizardPage5.Controls.Add(this.labelFile);
            this.wizardPage5.Controls.Add(this.buttonBrowseExportFile);
            this.wizardPage5.Controls.Add(this.checkBoxScale);
            this.wizardPage5.Controls.Add(this.textBoxSingleFile);
            this.wizardPage5.Controls.Add(this.labelFormat);
            this.wizardPage5.Controls.Add(this.comboBoxExportFormat);
            this.wizardPage5.IsFinishPage = true;
            this.wizardPage5.Name = "wizardPage5";
            this.wizardPage5.Size = new System.Drawing.Size(358, 290);
            this.wizardPage5.TabIndex = 4;
            this.wizardPage5.Text = " ";
            this.wizardPage5.Commit += new System.EventHandler<AeroWizard.WizardPageConfirmEventArgs>(this.wizardPage5_BeforeMoveNext);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(30, 2);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(104, 15);
            this.label5.TabIndex = 12;
            this.label5.Text = "File Export options";
            // 
            // informationBoxFinish
            // 
            this.informationBoxFinish.Controls.Add(this.labelIcon);
            this.informationBoxFinish.Controls.Add(this.labelInfo);
            this.informationBoxFinish.Location = new System.Drawing.Point(12, 105);
            this.informationBoxFinish.Name = "informationBoxFinish";
            this.informationBoxFinish.Size = new System.Drawing.Size(333, 85);
            this.informationBoxFinish.TabIndex = 11;
            // 
            // labelIcon
            // 
            this.labelIcon.Image = ((System.Drawing.Image)(resources.GetObject("labelIcon.Image")));
            this.labelIcon.Location = new System.Drawing.Point(9, 22);
            this.labelIcon.Name = "labelIcon";
            this.labelIcon.Size = new System.Drawing.Size(32, 32);
            this.labelIcon.TabIndex = 1;
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(47, 0);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(283, 79);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = "Progress info...";
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxRetainExportOverlay
            // 
            this.checkBoxRetainExportOverlay.AutoSize = true;
            this.checkBoxRetainExportOverlay.ForeColor = System.Drawing.Color.Red;
            this.checkBoxRetainExportOverlay.Location = new System.Drawing.Point(55, 243);
            this.checkBoxRetainExportOverlay.Name = "checkBoxRetainExportOverlay";
            this.checkBoxRetainExportOverlay.Size = new System.Drawing.Size(194, 19);
            this.checkBoxRetainExportOverlay.TabIndex = 10;
            this.checkBoxRetainExportOverlay.Text = "Retain temporary Export overlay";
            this.checkBoxRetainExportOverlay.UseVisualStyleBackColor = true;
            this.checkBoxRetainExportOverlay.Visible = false;
            // 
            // checkBoxTransform
            // 
            this.checkBoxTransform.AutoSize = true;
            this.checkBoxTransform.Location = new System.Drawing.Point(55, 195);
            this.checkBoxTransform.Name = "checkBoxTransform";
            this.checkBoxTransform.Size = new System.Drawing.Size(294, 19);
            this.checkBoxTransform.TabIndex = 7;
            this.checkBoxTransform.Text = "Transform from bottom left of exported data to 0,0";
            this.checkBoxTransform.UseVisualStyleBackColor = true;
            this.checkBoxTransform.CheckedChanged += new System.EventHandler(this.checkBoxTransform_CheckedChanged);
            // 
            // labelFile
            // 
            this.labelFile.AutoSize = true;
            this.labelFile.Location = new System.Drawing.Point(9, 43);
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new System.Drawing.Size(25, 15);
            this.labelFile.TabIndex = 9;
            this.labelFile.Text = "File";
            // 
            // buttonBrowseExportFile
            // 
            this.buttonBrowseExportFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowseExportFile.Location = new System.Drawing.Point(285, 40);
            this.buttonBrowseExportFile.Name = "buttonBrowseExportFile";
            this.buttonBrowseExportFile.Size = new System.Drawing.Size(60, 23);
            this.buttonBrowseExportFile.TabIndex = 6;
            this.buttonBrowseExportFile.Text = "Browse";
            this.buttonBrowseExportFile.UseVisualStyleBackColor = true;
            this.buttonBrowseExportFile.Click += new System.EventHandler(this.buttonBrowseExportFile_Click);
            // 
            // checkBoxScale
            // 
            this.checkBoxScale.AutoSize = true;
            this.checkBoxScale.Location = new System.Drawing.Point(55, 220);
            this.checkBoxScale.Name = "checkBoxScale";
            this.checkBoxScale.Size = new System.Drawing.Size(129, 19);
            this.checkBoxScale.TabIndex = 8;
            this.checkBoxScale.Text = "Scale to millimetres";
            this.checkBoxScale.UseVisualStyleBackColor = true;
            this.checkBoxScale.CheckedChanged += new System.EventHandler(this.checkBoxScale_CheckedChanged);
            // 
            // textBoxSingleFile
            // 
            this.textBoxSingleFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSingleFile.Location = new System.Drawing.Point(60, 40);
            this.textBoxSingleFile.Name = "textBoxSingleFile";
            this.textBoxSingleFile.Size = new System.Drawing.Size(219, 23);
            this.textBoxSingleFile.TabIndex = 5;
            this.textBoxSingleFile.Leave += new System.EventHandler(this.textBoxSingleFile_Leave);
            // 
            // labelFormat
            // 
            this.labelFormat.AutoSize = true;
            this.labelFormat.Location = new System.Drawing.Point(9, 79);
            this.labelFormat.Name = "labelFormat";
            this.labelFormat.Size = new System.Drawing.Size(45, 15);
            this.labelFormat.TabIndex = 2;
            this.labelFormat.Text = "Format";
            // 
            // comboBoxExportFormat
            // 
            this.comboBoxExportFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxExportFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExportFormat.FormattingEnabled = true;
            this.comboBoxExportFormat.Items.AddRange(new object[] {
            "AutoCAD R12/LT2",
            "AutoCAD R13/LT95",
            "AutoCAD R14/LT98/LT97",
            "AutoCAD 2000",
            "AutoCAD 2004/05/06",
            "AutoCAD 2007/08",
            "AutoCAD 2010",
            "AutoCAD 2013"});
            this.comboBoxExportFormat.Location = new System.Drawing.Point(60, 76);
            this.comboBoxExportFormat.Name = "comboBoxExportFormat";
            this.comboBoxExportFormat.Size = new System.Drawing.Size(219, 23);
            this.comboBoxExportFormat.TabIndex = 3;
            this.comboBoxExportFormat.SelectedValueChanged += new System.EventHandler(this.comboBoxExportFormat_SelectedValueChanged);
            // 
            // FormAeroWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(405, 443);
            this.Controls.Add(this.wizardControl1);
            this.Name = "FormAeroWizard";
            this.Text = "FormAeroWizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAeroWizard_FormClosing);
            this.Load += new System.EventHandler(this.FormAeroWizard_Load);
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardPage1.ResumeLayout(false);
            this.wizardPage1.PerformLayout();
            this.wizardPage2.ResumeLayout(false);
            this.wizardPage2.PerformLayout();
            this.wizardPage3.ResumeLayout(false);
            this.wizardPage3.PerformLayout();
            this.wizardPage4.ResumeLayout(false);
            this.wizardPage4.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.wizardPage5.ResumeLayout(false);
            this.wizardPage5.PerformLayout();
            this.informationBoxFinish.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
