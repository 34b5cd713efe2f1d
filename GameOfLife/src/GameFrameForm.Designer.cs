using System;

namespace GameOfLife
{
    partial class GameFrameForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameFrameForm));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelTimerTick = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelPattern = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelSpeed = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelCellSize = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelColorPalette = new System.Windows.Forms.ToolStripStatusLabel();
            this.ribbon = new System.Windows.Forms.Ribbon();
            this.ribbonTabHome = new System.Windows.Forms.RibbonTab();
            this.ribbonPanelGeneral = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonPattern = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonDesigner = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator1 = new System.Windows.Forms.RibbonSeparator();
            this.ribbonButtonStart = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonPause = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator4 = new System.Windows.Forms.RibbonSeparator();
            this.ribbonButtonCellSize = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonCellSize1 = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonCellSize2 = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonCellSize4 = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonCellSize8 = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonCellSize16 = new System.Windows.Forms.RibbonButton();
            this.ribbonUpDownSpeed = new System.Windows.Forms.RibbonUpDown();
            this.ribbonSeparator2 = new System.Windows.Forms.RibbonSeparator();
            this.ribbonButtonSave = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonRecord = new System.Windows.Forms.RibbonButton();
            this.ribbonPanelColors = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonColor = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonInverseColor = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonColorCycle = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonColorPalette = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonColorPaletteDefault = new System.Windows.Forms.RibbonButton();
            this.ribbonPanelRules = new System.Windows.Forms.RibbonPanel();
            this.ribbonCheckBox1 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox5 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox2 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox6 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox3 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox7 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox4 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox8 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonSeparator3 = new System.Windows.Forms.RibbonSeparator();
            this.ribbonCheckBox9 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox10 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox11 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox12 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox13 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox14 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox15 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonCheckBox16 = new System.Windows.Forms.RibbonCheckBox();
            this.ribbonTabInfo = new System.Windows.Forms.RibbonTab();
            this.ribbonPanelAbout = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonStyle = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonViewHelp = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonAbout = new System.Windows.Forms.RibbonButton();
            this.imageListGameType = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.imageListForm = new System.Windows.Forms.ImageList(this.components);
            this.gameFrameCtl1 = new GameFrameCtl();
            this.statusStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelMessage,
            this.toolStripStatusLabelTimerTick,
            this.toolStripStatusLabelPattern,
            this.toolStripStatusLabelSpeed,
            this.toolStripStatusLabelCellSize,
            this.toolStripStatusLabelColorPalette});
            this.statusStrip.Location = new System.Drawing.Point(0, 920);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(824, 25);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabelMessage
            // 
            this.toolStripStatusLabelMessage.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabelMessage.Image = ((System.Drawing.Image)(resources.GetObject("toolStripStatusLabelMessage.Image")));
            this.toolStripStatusLabelMessage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripStatusLabelMessage.Name = "toolStripStatusLabelMessage";
            this.toolStripStatusLabelMessage.Size = new System.Drawing.Size(409, 20);
            this.toolStripStatusLabelMessage.Spring = true;
            this.toolStripStatusLabelMessage.Text = "Ready";
            this.toolStripStatusLabelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabelTimerTick
            // 
            this.toolStripStatusLabelTimerTick.AutoSize = false;
            this.toolStripStatusLabelTimerTick.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabelTimerTick.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripStatusLabelTimerTick.Name = "toolStripStatusLabelTimerTick";
            this.toolStripStatusLabelTimerTick.Overflow = System.Windows.Forms.ToolStripItemOverflow.Always;
            this.toolStripStatusLabelTimerTick.Size = new System.Drawing.Size(100, 20);
            this.toolStripStatusLabelTimerTick.Text = "0";
            this.toolStripStatusLabelTimerTick.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabelPattern
            // 
            this.toolStripStatusLabelPattern.AutoSize = false;
            this.toolStripStatusLabelPattern.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabelPattern.Name = "toolStripStatusLabelPattern";
            this.toolStripStatusLabelPattern.Size = new System.Drawing.Size(100, 20);
            this.toolStripStatusLabelPattern.Text = "-";
            this.toolStripStatusLabelPattern.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabelSpeed
            // 
            this.toolStripStatusLabelSpeed.AutoSize = false;
            this.toolStripStatusLabelSpeed.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabelSpeed.Name = "toolStripStatusLabelSpeed";
            this.toolStripStatusLabelSpeed.Size = new System.Drawing.Size(50, 20);
            this.toolStripStatusLabelSpeed.Text = "-";
            this.toolStripStatusLabelSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabelCellSize
            // 
            this.toolStripStatusLabelCellSize.AutoSize = false;
            this.toolStripStatusLabelCellSize.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabelCellSize.Name = "toolStripStatusLabelCellSize";
            this.toolStripStatusLabelCellSize.Size = new System.Drawing.Size(50, 20);
            this.toolStripStatusLabelCellSize.Text = "-";
            this.toolStripStatusLabelCellSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabelColorPalette
            // 
            this.toolStripStatusLabelColorPalette.AutoSize = false;
            this.toolStripStatusLabelColorPalette.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabelColorPalette.Name = "toolStripStatusLabelColorPalette";
            this.toolStripStatusLabelColorPalette.Size = new System.Drawing.Size(100, 20);
            this.toolStripStatusLabelColorPalette.Text = "-";
            this.toolStripStatusLabelColorPalette.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ribbon
            // 
            this.ribbon.CaptionBarVisible = false;
            this.ribbon.Cursor = System.Windows.Forms.Cursors.Default;
            this.ribbon.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.Minimized = false;
            this.ribbon.Name = "ribbon";
            // 
            // 
            // 
            this.ribbon.OrbDropDown.BorderRoundness = 8;
            this.ribbon.OrbDropDown.Location = new System.Drawing.Point(0, 0);
            this.ribbon.OrbDropDown.Name = "";
            this.ribbon.OrbDropDown.Size = new System.Drawing.Size(527, 447);
            this.ribbon.OrbDropDown.TabIndex = 0;
            this.ribbon.OrbStyle = System.Windows.Forms.RibbonOrbStyle.Office_2013;
            this.ribbon.OrbVisible = false;
            this.ribbon.RibbonTabFont = new System.Drawing.Font("Trebuchet MS", 9F);
            this.ribbon.Size = new System.Drawing.Size(824, 102);
            this.ribbon.TabIndex = 0;
            this.ribbon.Tabs.Add(this.ribbonTabHome);
            this.ribbon.Tabs.Add(this.ribbonTabInfo);
            this.ribbon.TabsMargin = new System.Windows.Forms.Padding(5, 2, 20, 0);
            this.ribbon.TabSpacing = 4;
            this.ribbon.Text = "ribbon1";
            // 
            // ribbonTabHome
            // 
            this.ribbonTabHome.Name = "ribbonTabHome";
            this.ribbonTabHome.Panels.Add(this.ribbonPanelGeneral);
            this.ribbonTabHome.Panels.Add(this.ribbonPanelColors);
            this.ribbonTabHome.Panels.Add(this.ribbonPanelRules);
            this.ribbonTabHome.Text = "Home";
            // 
            // ribbonPanelGeneral
            // 
            this.ribbonPanelGeneral.Items.Add(this.ribbonButtonPattern);
            this.ribbonPanelGeneral.Items.Add(this.ribbonButtonDesigner);
            this.ribbonPanelGeneral.Items.Add(this.ribbonSeparator1);
            this.ribbonPanelGeneral.Items.Add(this.ribbonButtonStart);
            this.ribbonPanelGeneral.Items.Add(this.ribbonButtonPause);
            this.ribbonPanelGeneral.Items.Add(this.ribbonSeparator4);
            this.ribbonPanelGeneral.Items.Add(this.ribbonButtonCellSize);
            this.ribbonPanelGeneral.Items.Add(this.ribbonUpDownSpeed);
            this.ribbonPanelGeneral.Items.Add(this.ribbonSeparator2);
            this.ribbonPanelGeneral.Items.Add(this.ribbonButtonSave);
            this.ribbonPanelGeneral.Items.Add(this.ribbonButtonRecord);
            this.ribbonPanelGeneral.Name = "ribbonPanelGeneral";
            this.ribbonPanelGeneral.Text = "General";
            // 
            // ribbonButtonPattern
            // 
            this.ribbonButtonPattern.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPattern.Image")));
            this.ribbonButtonPattern.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPattern.LargeImage")));
            this.ribbonButtonPattern.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonPattern.Name = "ribbonButtonPattern";
            this.ribbonButtonPattern.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPattern.SmallImage")));
            this.ribbonButtonPattern.Style = System.Windows.Forms.RibbonButtonStyle.SplitDropDown;
            this.ribbonButtonPattern.Text = "New pattern";
            this.ribbonButtonPattern.DropDownShowing += new System.EventHandler(this.ribbonButtonPattern_DropDownShowing);
            this.ribbonButtonPattern.DropDownItemClicked += new System.Windows.Forms.RibbonButton.RibbonItemEventHandler(this.ribbonButtonPattern_DropDownItemClicked_1);
            this.ribbonButtonPattern.Click += new System.EventHandler(this.ribbonButtonPattern_Click);
            // 
            // ribbonButtonDesigner
            // 
            this.ribbonButtonDesigner.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDesigner.Image")));
            this.ribbonButtonDesigner.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDesigner.LargeImage")));
            this.ribbonButtonDesigner.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonDesigner.Name = "ribbonButtonDesigner";
            this.ribbonButtonDesigner.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDesigner.SmallImage")));
            this.ribbonButtonDesigner.Text = "Designer";
            this.ribbonButtonDesigner.Click += new System.EventHandler(this.ribbonButtonDesigner_Click);
            // 
            // ribbonSeparator1
            // 
            this.ribbonSeparator1.Name = "ribbonSeparator1";
            // 
            // ribbonButtonStart
            // 
            this.ribbonButtonStart.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonStart.Image")));
            this.ribbonButtonStart.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonStart.LargeImage")));
            this.ribbonButtonStart.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonStart.Name = "ribbonButtonStart";
            this.ribbonButtonStart.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonStart.SmallImage")));
            this.ribbonButtonStart.Text = "Start";
            this.ribbonButtonStart.Click += new System.EventHandler(this.ribbonButtonStart_Click);
            // 
            // ribbonButtonPause
            // 
            this.ribbonButtonPause.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPause.Image")));
            this.ribbonButtonPause.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPause.LargeImage")));
            this.ribbonButtonPause.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonPause.Name = "ribbonButtonPause";
            this.ribbonButtonPause.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPause.SmallImage")));
            this.ribbonButtonPause.Text = "Pause";
            this.ribbonButtonPause.Click += new System.EventHandler(this.ribbonButtonPause_Click);
            // 
            // ribbonSeparator4
            // 
            this.ribbonSeparator4.Name = "ribbonSeparator4";
            // 
            // ribbonButtonCellSize
            // 
            this.ribbonButtonCellSize.DropDownItems.Add(this.ribbonButtonCellSize1);
            this.ribbonButtonCellSize.DropDownItems.Add(this.ribbonButtonCellSize2);
            this.ribbonButtonCellSize.DropDownItems.Add(this.ribbonButtonCellSize4);
            this.ribbonButtonCellSize.DropDownItems.Add(this.ribbonButtonCellSize8);
            this.ribbonButtonCellSize.DropDownItems.Add(this.ribbonButtonCellSize16);
            this.ribbonButtonCellSize.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize.Image")));
            this.ribbonButtonCellSize.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize.LargeImage")));
            this.ribbonButtonCellSize.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonCellSize.Name = "ribbonButtonCellSize";
            this.ribbonButtonCellSize.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize.SmallImage")));
            this.ribbonButtonCellSize.Style = System.Windows.Forms.RibbonButtonStyle.SplitDropDown;
            this.ribbonButtonCellSize.Text = "Cell\u00A0size";
            this.ribbonButtonCellSize.DropDownShowing += new System.EventHandler(this.ribbonButtonCellSize_DropDownShowing);
            this.ribbonButtonCellSize.DropDownItemClicked += new System.Windows.Forms.RibbonButton.RibbonItemEventHandler(this.ribbonButtonCellSize_DropDownItemClicked);
            this.ribbonButtonCellSize.Click += new System.EventHandler(this.ribbonButtonCellSize_Click);
            // 
            // ribbonButtonCellSize1
            // 
            this.ribbonButtonCellSize1.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Right;
            this.ribbonButtonCellSize1.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize1.Image")));
            this.ribbonButtonCellSize1.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize1.LargeImage")));
            this.ribbonButtonCellSize1.Name = "ribbonButtonCellSize1";
            this.ribbonButtonCellSize1.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize1.SmallImage")));
            this.ribbonButtonCellSize1.Tag = "4";
            this.ribbonButtonCellSize1.Text = "&1px (800x800)";
            this.ribbonButtonCellSize1.Value = "4";
            // 
            // ribbonButtonCellSize2
            // 
            this.ribbonButtonCellSize2.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Right;
            this.ribbonButtonCellSize2.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize2.Image")));
            this.ribbonButtonCellSize2.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize2.LargeImage")));
            this.ribbonButtonCellSize2.Name = "ribbonButtonCellSize2";
            this.ribbonButtonCellSize2.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize2.SmallImage")));
            this.ribbonButtonCellSize2.Tag = "3";
            this.ribbonButtonCellSize2.Text = "&2px (400x400)";
            this.ribbonButtonCellSize2.Value = "3";
            // 
            // ribbonButtonCellSize4
            // 
            this.ribbonButtonCellSize4.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Right;
            this.ribbonButtonCellSize4.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize4.Image")));
            this.ribbonButtonCellSize4.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize4.LargeImage")));
            this.ribbonButtonCellSize4.Name = "ribbonButtonCellSize4";
            this.ribbonButtonCellSize4.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize4.SmallImage")));
            this.ribbonButtonCellSize4.Tag = "2";
            this.ribbonButtonCellSize4.Text = "&4px (200x200)";
            this.ribbonButtonCellSize4.Value = "2";
            // 
            // ribbonButtonCellSize8
            // 
            this.ribbonButtonCellSize8.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Right;
            this.ribbonButtonCellSize8.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize8.Image")));
            this.ribbonButtonCellSize8.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize8.LargeImage")));
            this.ribbonButtonCellSize8.Name = "ribbonButtonCellSize8";
            this.ribbonButtonCellSize8.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize8.SmallImage")));
            this.ribbonButtonCellSize8.Tag = "1";
            this.ribbonButtonCellSize8.Text = "&8px (100x100)";
            this.ribbonButtonCellSize8.Value = "1";
            // 
            // ribbonButtonCellSize16
            // 
            this.ribbonButtonCellSize16.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Right;
            this.ribbonButtonCellSize16.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize16.Image")));
            this.ribbonButtonCellSize16.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize16.LargeImage")));
            this.ribbonButtonCellSize16.Name = "ribbonButtonCellSize16";
            this.ribbonButtonCellSize16.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCellSize16.SmallImage")));
            this.ribbonButtonCellSize16.Tag = "0";
            this.ribbonButtonCellSize16.Text = "1&6px (50x50)";
            this.ribbonButtonCellSize16.Value = "0";
            // 
            // ribbonUpDownSpeed
            // 
            this.ribbonUpDownSpeed.TextBoxText = "-1";
            this.ribbonUpDownSpeed.TextBoxWidth = 40;
            this.ribbonUpDownSpeed.AltKey = "s";
            this.ribbonUpDownSpeed.AllowTextEdit = false;
            this.ribbonUpDownSpeed.Name = "ribbonUpDownSpeed";
            this.ribbonUpDownSpeed.Text = "Speed";
            this.ribbonUpDownSpeed.ToolTip = "20..2000";
            this.ribbonUpDownSpeed.ToolTipTitle = "Values";
            this.ribbonUpDownSpeed.Value = "";
            this.ribbonUpDownSpeed.UpButtonClicked += new System.Windows.Forms.MouseEventHandler(this.ribbonUpDownSpeed_UpButtonClicked);
            this.ribbonUpDownSpeed.DownButtonClicked += new System.Windows.Forms.MouseEventHandler(this.ribbonUpDownSpeed_DownButtonClicked);
            this.ribbonUpDownSpeed.TextBoxTextChanged += new System.EventHandler(this.ribbonUpDownSpeed_TextBoxTextChanged);
            // 
            // ribbonSeparator2
            // 
            this.ribbonSeparator2.Name = "ribbonSeparator2";
            // 
            // ribbonButtonSave
            // 
            this.ribbonButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonSave.Image")));
            this.ribbonButtonSave.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonSave.LargeImage")));
            this.ribbonButtonSave.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonSave.Name = "ribbonButtonSave";
            this.ribbonButtonSave.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonSave.SmallImage")));
            this.ribbonButtonSave.Text = "Save";
            this.ribbonButtonSave.ToolTip = "Save";
            this.ribbonButtonSave.Click += new System.EventHandler(this.ribbonButtonSave_Click);
            // 
            // ribbonButtonRecord
            // 
            this.ribbonButtonRecord.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonRecord.Image")));
            this.ribbonButtonRecord.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonRecord.LargeImage")));
            this.ribbonButtonRecord.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonRecord.Name = "ribbonButtonRecord";
            this.ribbonButtonRecord.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonRecord.SmallImage")));
            this.ribbonButtonRecord.Text = "Record";
            this.ribbonButtonRecord.ToolTip = "Record";
            this.ribbonButtonRecord.Click += new System.EventHandler(this.ribbonButtonRecord_Click);
            // 
            // ribbonPanelColors
            // 
            this.ribbonPanelColors.ButtonMoreEnabled = false;
            this.ribbonPanelColors.Items.Add(this.ribbonButtonColor);
            this.ribbonPanelColors.Items.Add(this.ribbonButtonInverseColor);
            this.ribbonPanelColors.Items.Add(this.ribbonButtonColorCycle);
            this.ribbonPanelColors.Items.Add(this.ribbonButtonColorPalette);
            this.ribbonPanelColors.Name = "ribbonPanelColors";
            this.ribbonPanelColors.Text = "Color settings";
            // 
            // ribbonButtonColor
            // 
            this.ribbonButtonColor.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonColor.Image")));
            this.ribbonButtonColor.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonColor.LargeImage")));
            this.ribbonButtonColor.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonColor.Name = "ribbonButtonColor";
            this.ribbonButtonColor.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonColor.SmallImage")));
            this.ribbonButtonColor.Text = "Color";
            this.ribbonButtonColor.Click += new System.EventHandler(this.ribbonButtonColor_Click);
            // 
            // ribbonButtonInverseColor
            // 
            this.ribbonButtonInverseColor.CheckOnClick = true;
            this.ribbonButtonInverseColor.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonInverseColor.Image")));
            this.ribbonButtonInverseColor.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonInverseColor.LargeImage")));
            this.ribbonButtonInverseColor.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonInverseColor.Name = "ribbonButtonInverseColor";
            this.ribbonButtonInverseColor.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonInverseColor.SmallImage")));
            this.ribbonButtonInverseColor.Text = "Inverse";
            this.ribbonButtonInverseColor.Click += new System.EventHandler(this.ribbonButtonInverseColor_Click);
            // 
            // ribbonButtonColorCycle
            // 
            this.ribbonButtonColorCycle.CheckOnClick = true;
            this.ribbonButtonColorCycle.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonColorCycle.Image")));
            this.ribbonButtonColorCycle.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonColorCycle.LargeImage")));
            this.ribbonButtonColorCycle.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonColorCycle.Name = "ribbonButtonColorCycle";
            this.ribbonButtonColorCycle.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonColorCycle.SmallImage")));
            this.ribbonButtonColorCycle.Text = "Cycle";
            this.ribbonButtonColorCycle.Click += new System.EventHandler(this.ribbonButtonColorCycle_Click);
            // 
            // ribbonButtonColorPalette
            // 
            this.ribbonButtonColorPalette.DropDownItems.Add(this.ribbonButtonColorPaletteDefault);
            this.ribbonButtonColorPalette.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonColorPalette.Image")));
            this.ribbonButtonColorPalette.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonColorPalette.LargeImage")));
            this.ribbonButtonColorPalette.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonColorPalette.Name = "ribbonButtonColorPalette";
            this.ribbonButtonColorPalette.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonColorPalette.SmallImage")));
            this.ribbonButtonColorPalette.Style = System.Windows.Forms.RibbonButtonStyle.SplitDropDown;
            this.ribbonButtonColorPalette.Text = "Palette";
            this.ribbonButtonColorPalette.DropDownShowing += new System.EventHandler(this.ribbonButtonColorPalette_DropDownShowing);
            this.ribbonButtonColorPalette.DropDownItemClicked += new System.Windows.Forms.RibbonButton.RibbonItemEventHandler(this.ribbonButtonColorPalette_DropDownItemClicked_1);
            // 
            // ribbonButtonColorPaletteDefault
            // 
            this.ribbonButtonColorPaletteDefault.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Right;
            this.ribbonButtonColorPaletteDefault.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonColorPaletteDefault.Image")));
            this.ribbonButtonColorPaletteDefault.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonColorPaletteDefault.LargeImage")));
            this.ribbonButtonColorPaletteDefault.Name = "ribbonButtonColorPaletteDefault";
            this.ribbonButtonColorPaletteDefault.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonColorPaletteDefault.SmallImage")));
            this.ribbonButtonColorPaletteDefault.Tag = "";
            this.ribbonButtonColorPaletteDefault.Text = "&Default palette";
            this.ribbonButtonColorPaletteDefault.Value = "0";
            // 
            // ribbonPanelRules
            // 
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox1);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox5);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox2);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox6);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox3);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox7);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox4);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox8);
            this.ribbonPanelRules.Items.Add(this.ribbonSeparator3);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox9);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox10);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox11);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox12);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox13);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox14);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox15);
            this.ribbonPanelRules.Items.Add(this.ribbonCheckBox16);
            this.ribbonPanelRules.Name = "ribbonPanelRules";
            this.ribbonPanelRules.Text = "Survival & Burn rules";
            this.ribbonPanelRules.ButtonMoreClick += new System.EventHandler(this.ribbonPanelRules_ButtonMoreClick);
            // 
            // ribbonCheckBox1
            // 
            this.ribbonCheckBox1.Name = "ribbonCheckBox1";
            this.ribbonCheckBox1.Tag = "Survival";
            this.ribbonCheckBox1.Text = "1";
            this.ribbonCheckBox1.ToolTip = "Survival";
            this.ribbonCheckBox1.ToolTipTitle = "Rules";
            this.ribbonCheckBox1.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox5
            // 
            this.ribbonCheckBox5.Name = "ribbonCheckBox5";
            this.ribbonCheckBox5.Tag = "Survival";
            this.ribbonCheckBox5.Text = "5";
            this.ribbonCheckBox5.ToolTip = "Survival";
            this.ribbonCheckBox5.ToolTipTitle = "Rules";
            this.ribbonCheckBox5.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox2
            // 
            this.ribbonCheckBox2.Name = "ribbonCheckBox2";
            this.ribbonCheckBox2.Tag = "Survival";
            this.ribbonCheckBox2.Text = "2";
            this.ribbonCheckBox2.ToolTip = "Survival";
            this.ribbonCheckBox2.ToolTipTitle = "Rules";
            this.ribbonCheckBox2.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox6
            // 
            this.ribbonCheckBox6.Name = "ribbonCheckBox6";
            this.ribbonCheckBox6.Tag = "Survival";
            this.ribbonCheckBox6.Text = "6";
            this.ribbonCheckBox6.ToolTip = "Survival";
            this.ribbonCheckBox6.ToolTipTitle = "Rules";
            this.ribbonCheckBox6.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox3
            // 
            this.ribbonCheckBox3.Name = "ribbonCheckBox3";
            this.ribbonCheckBox3.Tag = "Survival";
            this.ribbonCheckBox3.Text = "3";
            this.ribbonCheckBox3.ToolTip = "Survival";
            this.ribbonCheckBox3.ToolTipTitle = "Rules";
            this.ribbonCheckBox3.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox7
            // 
            this.ribbonCheckBox7.Name = "ribbonCheckBox7";
            this.ribbonCheckBox7.Tag = "Survival";
            this.ribbonCheckBox7.Text = "7";
            this.ribbonCheckBox7.ToolTip = "Survival";
            this.ribbonCheckBox7.ToolTipTitle = "Rules";
            this.ribbonCheckBox7.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox4
            // 
            this.ribbonCheckBox4.Name = "ribbonCheckBox4";
            this.ribbonCheckBox4.Tag = "Survival";
            this.ribbonCheckBox4.Text = "4";
            this.ribbonCheckBox4.ToolTip = "Survival";
            this.ribbonCheckBox4.ToolTipTitle = "Rules";
            this.ribbonCheckBox4.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox8
            // 
            this.ribbonCheckBox8.Name = "ribbonCheckBox8";
            this.ribbonCheckBox8.Tag = "Survival";
            this.ribbonCheckBox8.Text = "8";
            this.ribbonCheckBox8.ToolTip = "Survival";
            this.ribbonCheckBox8.ToolTipTitle = "Rules";
            this.ribbonCheckBox8.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonSeparator3
            // 
            this.ribbonSeparator3.Name = "ribbonSeparator3";
            // 
            // ribbonCheckBox9
            // 
            this.ribbonCheckBox9.Name = "ribbonCheckBox9";
            this.ribbonCheckBox9.Tag = "Born";
            this.ribbonCheckBox9.Text = "1";
            this.ribbonCheckBox9.ToolTip = "Burn";
            this.ribbonCheckBox9.ToolTipTitle = "Rules";
            this.ribbonCheckBox9.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox10
            // 
            this.ribbonCheckBox10.Name = "ribbonCheckBox10";
            this.ribbonCheckBox10.Tag = "Born";
            this.ribbonCheckBox10.Text = "5";
            this.ribbonCheckBox10.ToolTip = "Burn";
            this.ribbonCheckBox10.ToolTipTitle = "Rules";
            this.ribbonCheckBox10.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox11
            // 
            this.ribbonCheckBox11.Name = "ribbonCheckBox11";
            this.ribbonCheckBox11.Tag = "Born";
            this.ribbonCheckBox11.Text = "2";
            this.ribbonCheckBox11.ToolTip = "Burn";
            this.ribbonCheckBox11.ToolTipTitle = "Rules";
            this.ribbonCheckBox11.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox12
            // 
            this.ribbonCheckBox12.Name = "ribbonCheckBox12";
            this.ribbonCheckBox12.Tag = "Born";
            this.ribbonCheckBox12.Text = "6";
            this.ribbonCheckBox12.ToolTip = "Burn";
            this.ribbonCheckBox12.ToolTipTitle = "Rules";
            this.ribbonCheckBox12.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox13
            // 
            this.ribbonCheckBox13.Name = "ribbonCheckBox13";
            this.ribbonCheckBox13.Tag = "Born";
            this.ribbonCheckBox13.Text = "3";
            this.ribbonCheckBox13.ToolTip = "Burn";
            this.ribbonCheckBox13.ToolTipTitle = "Rules";
            this.ribbonCheckBox13.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox14
            // 
            this.ribbonCheckBox14.Name = "ribbonCheckBox14";
            this.ribbonCheckBox14.Tag = "Born";
            this.ribbonCheckBox14.Text = "7";
            this.ribbonCheckBox14.ToolTip = "Burn";
            this.ribbonCheckBox14.ToolTipTitle = "Rules";
            this.ribbonCheckBox14.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox15
            // 
            this.ribbonCheckBox15.Name = "ribbonCheckBox15";
            this.ribbonCheckBox15.Tag = "Born";
            this.ribbonCheckBox15.Text = "4";
            this.ribbonCheckBox15.ToolTip = "Burn";
            this.ribbonCheckBox15.ToolTipTitle = "Rules";
            this.ribbonCheckBox15.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonCheckBox16
            // 
            this.ribbonCheckBox16.Name = "ribbonCheckBox16";
            this.ribbonCheckBox16.Tag = "Born";
            this.ribbonCheckBox16.Text = "8";
            this.ribbonCheckBox16.ToolTip = "Burn";
            this.ribbonCheckBox16.ToolTipTitle = "Rules";
            this.ribbonCheckBox16.CheckBoxCheckChanged += new System.EventHandler(this.ribbonCheckBox1_16_CheckChanged);
            // 
            // ribbonTabInfo
            // 
            this.ribbonTabInfo.Name = "ribbonTabInfo";
            this.ribbonTabInfo.Panels.Add(this.ribbonPanelAbout);
            this.ribbonTabInfo.Text = "Info";
            // 
            // ribbonPanelAbout
            // 
            this.ribbonPanelAbout.ButtonMoreEnabled = false;
            this.ribbonPanelAbout.Items.Add(this.ribbonButtonStyle);
            this.ribbonPanelAbout.Items.Add(this.ribbonButtonViewHelp);
            this.ribbonPanelAbout.Items.Add(this.ribbonButtonAbout);
            this.ribbonPanelAbout.Name = "ribbonPanelAbout";
            this.ribbonPanelAbout.Text = "Game Of Life";
            // 
            // ribbonButtonStyle
            // 
            this.ribbonButtonStyle.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonStyle.Image")));
            this.ribbonButtonStyle.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonStyle.LargeImage")));
            this.ribbonButtonStyle.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButtonStyle.Name = "ribbonButtonStyle";
            this.ribbonButtonStyle.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonStyle.SmallImage")));
            this.ribbonButtonStyle.Text = "Menu\u00A0style";
            this.ribbonButtonStyle.ToolTip = "Swap Office 2010 and Office 2013";
            this.ribbonButtonStyle.ToolTipTitle = "Menu style";
            this.ribbonButtonStyle.Click += new System.EventHandler(this.ribbonButtonStyle_Click);
            // 
            // ribbonButtonViewHelp
            // 
            this.ribbonButtonViewHelp.Enabled = false;
            this.ribbonButtonViewHelp.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonViewHelp.Image")));
            this.ribbonButtonViewHelp.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonViewHelp.LargeImage")));
            this.ribbonButtonViewHelp.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButtonViewHelp.Name = "ribbonButtonViewHelp";
            this.ribbonButtonViewHelp.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonViewHelp.SmallImage")));
            this.ribbonButtonViewHelp.Text = "View\u00A0Help";
            // 
            // ribbonButtonAbout
            // 
            this.ribbonButtonAbout.Enabled = false;
            this.ribbonButtonAbout.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAbout.Image")));
            this.ribbonButtonAbout.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAbout.LargeImage")));
            this.ribbonButtonAbout.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButtonAbout.Name = "ribbonButtonAbout";
            this.ribbonButtonAbout.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAbout.SmallImage")));
            this.ribbonButtonAbout.Text = "About";
            // 
            // imageListGameType
            // 
            this.imageListGameType.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGameType.ImageStream")));
            this.imageListGameType.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGameType.Images.SetKeyName(0, "cross.png");
            this.imageListGameType.Images.SetKeyName(1, "crossed-square.png");
            this.imageListGameType.Images.SetKeyName(2, "diagonals.png");
            this.imageListGameType.Images.SetKeyName(3, "fish.png");
            this.imageListGameType.Images.SetKeyName(4, "glider.png");
            this.imageListGameType.Images.SetKeyName(5, "glider-gun.png");
            this.imageListGameType.Images.SetKeyName(6, "greyship.png");
            this.imageListGameType.Images.SetKeyName(7, "grid.png");
            this.imageListGameType.Images.SetKeyName(8, "grid-2.png");
            this.imageListGameType.Images.SetKeyName(9, "halfmax.png");
            this.imageListGameType.Images.SetKeyName(10, "line.png");
            this.imageListGameType.Images.SetKeyName(11, "linepuffer.png");
            this.imageListGameType.Images.SetKeyName(12, "random.png");
            this.imageListGameType.Images.SetKeyName(13, "spaceship.png");
            this.imageListGameType.Images.SetKeyName(14, "square.png");
            this.imageListGameType.Images.SetKeyName(15, "two-guns-fighting.png");
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel1.Controls.Add(this.gameFrameCtl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 102);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(824, 818);
            this.panel1.TabIndex = 1;
            // 
            // imageListForm
            // 
            this.imageListForm.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForm.ImageStream")));
            this.imageListForm.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListForm.Images.SetKeyName(0, "event");
            this.imageListForm.Images.SetKeyName(1, "RecordOn");
            this.imageListForm.Images.SetKeyName(2, "RecordStop");
            this.imageListForm.Images.SetKeyName(3, "RecordOff");
            this.imageListForm.Images.SetKeyName(4, "color");
            this.imageListForm.Images.SetKeyName(5, "inverse");
            this.imageListForm.Images.SetKeyName(6, "cycle");
            // 
            // gameFrameCtl1
            // 
            this.gameFrameCtl1.ActPalette = 0;
            this.gameFrameCtl1.AutoScroll = true;
            this.gameFrameCtl1.BackColor = System.Drawing.Color.Black;
            this.gameFrameCtl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gameFrameCtl1.ColorCycleMode = false;
            this.gameFrameCtl1.GameType = null;
            this.gameFrameCtl1.Location = new System.Drawing.Point(12, 6);
            this.gameFrameCtl1.Name = "gameFrameCtl1";
            this.gameFrameCtl1.Size = new System.Drawing.Size(800, 800);
            this.gameFrameCtl1.TabIndex = 0;
            this.gameFrameCtl1.UsePeletteFiles = false;
            this.gameFrameCtl1.OnDrawGrid += new GameFrameCtl.DrawGrid(this.gameFrameCtl1_OnDrawGrid);
            // 
            // GameFrameForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(824, 945);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ribbon);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(800, 800);
            this.Name = "GameFrameForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Game of Life";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GameFrameForm_FormClosing);
            this.Load += new System.EventHandler(this.GameFrameForm_Load);
            this.ResizeBegin += new System.EventHandler(this.GameFrameForm_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.GameFrameForm_ResizeEnd);
            this.Resize += new System.EventHandler(this.GameFrameForm_Resize);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelMessage;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelPattern;
        private System.Windows.Forms.Ribbon ribbon;
        private System.Windows.Forms.RibbonTab ribbonTabHome;
        private System.Windows.Forms.RibbonPanel ribbonPanelGeneral;
        private System.Windows.Forms.RibbonTab ribbonTabInfo;
        private System.Windows.Forms.RibbonPanel ribbonPanelAbout;
        private System.Windows.Forms.RibbonButton ribbonButtonAbout;
        private System.Windows.Forms.RibbonButton ribbonButtonViewHelp;
        private System.Windows.Forms.RibbonButton ribbonButtonStyle;
        private System.Windows.Forms.RibbonButton ribbonButtonStart;
        private System.Windows.Forms.RibbonButton ribbonButtonPause;
        private System.Windows.Forms.RibbonSeparator ribbonSeparator1;
        private System.Windows.Forms.RibbonButton ribbonButtonPattern;
        private System.Windows.Forms.RibbonButton ribbonButtonCellSize;
        private System.Windows.Forms.ImageList imageListGameType;
        private System.Windows.Forms.Panel panel1;
        private GameFrameCtl gameFrameCtl1;
        private System.Windows.Forms.RibbonButton ribbonButtonCellSize1;
        private System.Windows.Forms.RibbonButton ribbonButtonCellSize2;
        private System.Windows.Forms.RibbonButton ribbonButtonCellSize4;
        private System.Windows.Forms.RibbonButton ribbonButtonCellSize8;
        private System.Windows.Forms.RibbonButton ribbonButtonCellSize16;
        private System.Windows.Forms.RibbonUpDown ribbonUpDownSpeed;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelSpeed;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelCellSize;
        private System.Windows.Forms.RibbonButton ribbonButtonDesigner;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelTimerTick;
        private System.Windows.Forms.ImageList imageListForm;
        private System.Windows.Forms.RibbonPanel ribbonPanelColors;
        private System.Windows.Forms.RibbonButton ribbonButtonInverseColor;
        private System.Windows.Forms.RibbonButton ribbonButtonColorCycle;
        private System.Windows.Forms.RibbonButton ribbonButtonColorPalette;
        private System.Windows.Forms.RibbonButton ribbonButtonColorPaletteDefault;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelColorPalette;
        private System.Windows.Forms.RibbonButton ribbonButtonColor;
        private System.Windows.Forms.RibbonPanel ribbonPanelRules;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox1;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox5;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox2;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox6;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox3;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox7;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox4;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox8;
        private System.Windows.Forms.RibbonSeparator ribbonSeparator3;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox9;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox10;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox11;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox12;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox13;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox14;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox15;
        private System.Windows.Forms.RibbonCheckBox ribbonCheckBox16;
        private System.Windows.Forms.RibbonSeparator ribbonSeparator2;
        private System.Windows.Forms.RibbonButton ribbonButtonSave;
        private System.Windows.Forms.RibbonButton ribbonButtonRecord;
        private System.Windows.Forms.RibbonSeparator ribbonSeparator4;
    }
}
