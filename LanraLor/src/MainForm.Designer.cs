namespace Linear.LanraLor
{
    partial class MainForm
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

        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wavesMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.sineMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noiseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multiChannelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.plotMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.timePlotMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spectrumMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.serialGeneratorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.temperatureMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.installDriversMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.numSamplesLabel = new System.Windows.Forms.Label();
            this.numSamplesUpdown = new Linear.UpdownTextBox();
            this.sampleFrequencyLabel = new System.Windows.Forms.Label();
            this.sampleFrequencyNumeric = new System.Windows.Forms.NumericUpDown();
            this.columnsLabel = new System.Windows.Forms.Label();
            this.centerColumnLabel = new System.Windows.Forms.Label();
            this.bandwidthColumnLabel = new System.Windows.Forms.Label();
            this.attenuationColumnLabel = new System.Windows.Forms.Label();
            this.rowsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.dacGroup = new System.Windows.Forms.GroupBox();
            this.connectButton = new System.Windows.Forms.Button();
            this.cancelConnectButton = new System.Windows.Forms.Button();
            this.connectProgress = new System.Windows.Forms.ProgressBar();
            this.dacNameLabel = new System.Windows.Forms.Label();
            this.dacControlsPanel = new System.Windows.Forms.Panel();
            this.devicePowerCheck = new System.Windows.Forms.CheckBox();
            this.dacPowerCheck = new System.Windows.Forms.CheckBox();
            this.dataEnableCheck = new System.Windows.Forms.CheckBox();
            this.tempReadCheck = new System.Windows.Forms.CheckBox();
            this.gainLabel = new System.Windows.Forms.Label();
            this.gainUpdown = new Linear.UpdownTextBox();
            this.registerStatusLabel = new System.Windows.Forms.Label();
            this.sendButton = new System.Windows.Forms.Button();
            this.dualPortCheck = new System.Windows.Forms.CheckBox();
            this.fpgaStatusLabel = new System.Windows.Forms.Label();
            this.onChipLabel = new System.Windows.Forms.Label();
            this.onChipCombo = new System.Windows.Forms.ComboBox();
            this.cyclesLabel = new System.Windows.Forms.Label();
            this.cyclesNumeric = new System.Windows.Forms.NumericUpDown();
            this.loadPatternButton = new System.Windows.Forms.Button();
            this.sendOnChipButton = new System.Windows.Forms.Button();
            this.menuStrip.SuspendLayout();
            this.headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sampleFrequencyNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cyclesNumeric)).BeginInit();
            this.dacGroup.SuspendLayout();
            this.dacControlsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.wavesMenu,
            this.plotMenu,
            this.toolsMenu});
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.TabIndex = 0;
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openMenuItem,
            this.saveMenuItem,
            this.exitMenuItem});
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Text = "&File";
            this.openMenuItem.Name = "openMenuItem";
            this.openMenuItem.Text = "&Open...";
            this.openMenuItem.Click += new System.EventHandler(this.openMenuItem_Click);
            this.saveMenuItem.Name = "saveMenuItem";
            this.saveMenuItem.Text = "&Save...";
            this.saveMenuItem.Click += new System.EventHandler(this.saveMenuItem_Click);
            this.exitMenuItem.Name = "exitMenuItem";
            this.exitMenuItem.Text = "E&xit";
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // wavesMenu
            // 
            this.wavesMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sineMenuItem,
            this.noiseMenuItem,
            this.multiChannelMenuItem,
            this.clearMenuItem});
            this.wavesMenu.Name = "wavesMenu";
            this.wavesMenu.Text = "&Waves";
            this.sineMenuItem.Name = "sineMenuItem";
            this.sineMenuItem.Text = "Sine";
            this.sineMenuItem.Click += new System.EventHandler(this.sineMenuItem_Click);
            this.noiseMenuItem.Name = "noiseMenuItem";
            this.noiseMenuItem.Text = "Noise";
            this.noiseMenuItem.Click += new System.EventHandler(this.noiseMenuItem_Click);
            this.multiChannelMenuItem.Name = "multiChannelMenuItem";
            this.multiChannelMenuItem.Text = "Multi-Channel...";
            this.multiChannelMenuItem.Click += new System.EventHandler(this.multiChannelMenuItem_Click);
            this.clearMenuItem.Name = "clearMenuItem";
            this.clearMenuItem.Text = "Clear";
            this.clearMenuItem.Click += new System.EventHandler(this.clearMenuItem_Click);
            // 
            // plotMenu
            // 
            this.plotMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.timePlotMenuItem,
            this.spectrumMenuItem});
            this.plotMenu.Name = "plotMenu";
            this.plotMenu.Text = "&Plot";
            this.timePlotMenuItem.Name = "timePlotMenuItem";
            this.timePlotMenuItem.Text = "Time Plot";
            this.timePlotMenuItem.Click += new System.EventHandler(this.timePlotMenuItem_Click);
            this.spectrumMenuItem.Name = "spectrumMenuItem";
            this.spectrumMenuItem.Text = "Spectrum";
            this.spectrumMenuItem.Click += new System.EventHandler(this.spectrumMenuItem_Click);
            // 
            // toolsMenu
            // 
            this.toolsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.serialGeneratorMenuItem,
            this.temperatureMenuItem,
            this.installDriversMenuItem});
            this.toolsMenu.Name = "toolsMenu";
            this.toolsMenu.Text = "&Tools";
            this.serialGeneratorMenuItem.CheckOnClick = true;
            this.serialGeneratorMenuItem.Name = "serialGeneratorMenuItem";
            this.serialGeneratorMenuItem.Text = "Serial Generator";
            this.serialGeneratorMenuItem.CheckedChanged += new System.EventHandler(this.serialGeneratorMenuItem_CheckedChanged);
            this.temperatureMenuItem.Name = "temperatureMenuItem";
            this.temperatureMenuItem.Text = "Temperature Calculator...";
            this.temperatureMenuItem.Click += new System.EventHandler(this.temperatureMenuItem_Click);
            this.installDriversMenuItem.Name = "installDriversMenuItem";
            this.installDriversMenuItem.Text = "Install Drivers...";
            this.installDriversMenuItem.Click += new System.EventHandler(this.installDriversMenuItem_Click);
            // 
            // headerPanel
            // 
            this.headerPanel.Controls.Add(this.numSamplesLabel);
            this.headerPanel.Controls.Add(this.numSamplesUpdown);
            this.headerPanel.Controls.Add(this.sampleFrequencyLabel);
            this.headerPanel.Controls.Add(this.sampleFrequencyNumeric);
            this.headerPanel.Controls.Add(this.columnsLabel);
            this.headerPanel.Controls.Add(this.centerColumnLabel);
            this.headerPanel.Controls.Add(this.bandwidthColumnLabel);
            this.headerPanel.Controls.Add(this.attenuationColumnLabel);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new System.Drawing.Size(460, 70);
            this.headerPanel.TabIndex = 1;
            this.numSamplesLabel.AutoSize = true;
            this.numSamplesLabel.Location = new System.Drawing.Point(8, 6);
            this.numSamplesLabel.Name = "numSamplesLabel";
            this.numSamplesLabel.Text = "Number of Samples";
            this.numSamplesUpdown.Location = new System.Drawing.Point(8, 22);
            this.numSamplesUpdown.Name = "numSamplesUpdown";
            this.numSamplesUpdown.Size = new System.Drawing.Size(150, 20);
            this.numSamplesUpdown.TabIndex = 0;
            this.sampleFrequencyLabel.AutoSize = true;
            this.sampleFrequencyLabel.Location = new System.Drawing.Point(170, 6);
            this.sampleFrequencyLabel.Name = "sampleFrequencyLabel";
            this.sampleFrequencyLabel.Text = "Sample Frequency (MHz)";
            this.sampleFrequencyNumeric.DecimalPlaces = 3;
            this.sampleFrequencyNumeric.Location = new System.Drawing.Point(170, 22);
            this.sampleFrequencyNumeric.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.sampleFrequencyNumeric.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.sampleFrequencyNumeric.Name = "sampleFrequencyNumeric";
            this.sampleFrequencyNumeric.Size = new System.Drawing.Size(130, 20);
            this.sampleFrequencyNumeric.TabIndex = 1;
            this.sampleFrequencyNumeric.Value = new decimal(new int[] { 2400, 0, 0, 0 });
            this.columnsLabel.AutoSize = true;
            this.columnsLabel.Location = new System.Drawing.Point(3, 52);
            this.columnsLabel.Name = "columnsLabel";
            this.columnsLabel.Text = "On   Type";
            this.centerColumnLabel.AutoSize = true;
            this.centerColumnLabel.Location = new System.Drawing.Point(128, 52);
            this.centerColumnLabel.Name = "centerColumnLabel";
            this.centerColumnLabel.Text = "Center (MHz)";
            this.bandwidthColumnLabel.AutoSize = true;
            this.bandwidthColumnLabel.Location = new System.Drawing.Point(244, 52);
            this.bandwidthColumnLabel.Name = "bandwidthColumnLabel";
            this.bandwidthColumnLabel.Text = "Bandwidth (MHz)";
            this.attenuationColumnLabel.AutoSize = true;
            this.attenuationColumnLabel.Location = new System.Drawing.Point(360, 52);
            this.attenuationColumnLabel.Name = "attenuationColumnLabel";
            this.attenuationColumnLabel.Text = "Attenuation (dB)";
            // 
            // rowsPanel
            // 
            this.rowsPanel.AutoScroll = true;
            this.rowsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rowsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.rowsPanel.Name = "rowsPanel";
            this.rowsPanel.TabIndex = 2;
            this.rowsPanel.WrapContents = false;
            // 
            // dacGroup
            // 
            this.dacGroup.Controls.Add(this.connectButton);
            this.dacGroup.Controls.Add(this.cancelConnectButton);
            this.dacGroup.Controls.Add(this.connectProgress);
            this.dacGroup.Controls.Add(this.dacNameLabel);
            this.dacGroup.Controls.Add(this.dacControlsPanel);
            this.dacGroup.Dock = System.Windows.Forms.DockStyle.Right;
            this.dacGroup.Name = "dacGroup";
            this.dacGroup.Size = new System.Drawing.Size(300, 330);
            this.dacGroup.TabIndex = 3;
            this.dacGroup.TabStop = false;
            this.dacGroup.Text = "DAC Board";
            this.connectButton.Location = new System.Drawing.Point(8, 18);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new System.Drawing.Size(75, 23);
            this.connectButton.Text = "Connect";
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
            this.cancelConnectButton.Location = new System.Drawing.Point(88, 18);
            this.cancelConnectButton.Name = "cancelConnectButton";
            this.cancelConnectButton.Size = new System.Drawing.Size(75, 23);
            this.cancelConnectButton.Text = "Cancel";
            this.cancelConnectButton.Enabled = false;
            this.cancelConnectButton.Click += new System.EventHandler(this.cancelConnectButton_Click);
            this.connectProgress.Location = new System.Drawing.Point(170, 20);
            this.connectProgress.Name = "connectProgress";
            this.connectProgress.Size = new System.Drawing.Size(120, 18);
            this.dacNameLabel.Location = new System.Drawing.Point(8, 48);
            this.dacNameLabel.Name = "dacNameLabel";
            this.dacNameLabel.AutoSize = true;
            this.dacNameLabel.Text = "Not connected";
            // 
            // dacControlsPanel
            // 
            this.dacControlsPanel.Controls.Add(this.devicePowerCheck);
            this.dacControlsPanel.Controls.Add(this.dacPowerCheck);
            this.dacControlsPanel.Controls.Add(this.dataEnableCheck);
            this.dacControlsPanel.Controls.Add(this.tempReadCheck);
            this.dacControlsPanel.Controls.Add(this.gainLabel);
            this.dacControlsPanel.Controls.Add(this.gainUpdown);
            this.dacControlsPanel.Controls.Add(this.registerStatusLabel);
            this.dacControlsPanel.Controls.Add(this.sendButton);
            this.dacControlsPanel.Controls.Add(this.dualPortCheck);
            this.dacControlsPanel.Controls.Add(this.fpgaStatusLabel);
            this.dacControlsPanel.Controls.Add(this.onChipLabel);
            this.dacControlsPanel.Controls.Add(this.onChipCombo);
            this.dacControlsPanel.Controls.Add(this.cyclesLabel);
            this.dacControlsPanel.Controls.Add(this.cyclesNumeric);
            this.dacControlsPanel.Controls.Add(this.loadPatternButton);
            this.dacControlsPanel.Controls.Add(this.sendOnChipButton);
            this.dacControlsPanel.Enabled = false;
            this.dacControlsPanel.Location = new System.Drawing.Point(0, 68);
            this.dacControlsPanel.Name = "dacControlsPanel";
            this.dacControlsPanel.Size = new System.Drawing.Size(300, 230);
            this.devicePowerCheck.Location = new System.Drawing.Point(8, 0);
            this.devicePowerCheck.Name = "devicePowerCheck";
            this.devicePowerCheck.Size = new System.Drawing.Size(140, 20);
            this.devicePowerCheck.Text = "Device Power";
            this.devicePowerCheck.CheckedChanged += new System.EventHandler(this.devicePowerCheck_CheckedChanged);
            this.dacPowerCheck.Location = new System.Drawing.Point(150, 0);
            this.dacPowerCheck.Name = "dacPowerCheck";
            this.dacPowerCheck.Size = new System.Drawing.Size(140, 20);
            this.dacPowerCheck.Text = "DAC Power";
            this.dacPowerCheck.CheckedChanged += new System.EventHandler(this.dacPowerCheck_CheckedChanged);
            this.dataEnableCheck.Location = new System.Drawing.Point(8, 22);
            this.dataEnableCheck.Name = "dataEnableCheck";
            this.dataEnableCheck.Size = new System.Drawing.Size(140, 20);
            this.dataEnableCheck.Text = "Data Enable";
            this.dataEnableCheck.CheckedChanged += new System.EventHandler(this.dataEnableCheck_CheckedChanged);
            this.tempReadCheck.Location = new System.Drawing.Point(150, 22);
            this.tempReadCheck.Name = "tempReadCheck";
            this.tempReadCheck.Size = new System.Drawing.Size(140, 20);
            this.tempReadCheck.Text = "Temperature Readout";
            this.tempReadCheck.CheckedChanged += new System.EventHandler(this.tempReadCheck_CheckedChanged);
            this.gainLabel.Location = new System.Drawing.Point(8, 50);
            this.gainLabel.Name = "gainLabel";
            this.gainLabel.AutoSize = true;
            this.gainLabel.Text = "Gain Adjust";
            this.gainUpdown.Location = new System.Drawing.Point(90, 48);
            this.gainUpdown.Name = "gainUpdown";
            this.gainUpdown.Size = new System.Drawing.Size(100, 20);
            this.gainUpdown.Maximum = 255;
            this.gainUpdown.ValueChanged += new Linear.UpdownTextBox.ValueChangedEventHandler(this.gainUpdown_ValueChanged);
            this.registerStatusLabel.Location = new System.Drawing.Point(8, 74);
            this.registerStatusLabel.Name = "registerStatusLabel";
            this.registerStatusLabel.AutoSize = true;
            this.registerStatusLabel.Text = "";
            this.sendButton.Location = new System.Drawing.Point(8, 96);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new System.Drawing.Size(100, 23);
            this.sendButton.Text = "Send to DAC";
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
            this.dualPortCheck.Location = new System.Drawing.Point(116, 98);
            this.dualPortCheck.Name = "dualPortCheck";
            this.dualPortCheck.Size = new System.Drawing.Size(100, 20);
            this.dualPortCheck.Text = "Dual Port";
            this.dualPortCheck.Checked = true;
            this.fpgaStatusLabel.Location = new System.Drawing.Point(8, 124);
            this.fpgaStatusLabel.Name = "fpgaStatusLabel";
            this.fpgaStatusLabel.AutoSize = true;
            this.fpgaStatusLabel.Text = "";
            this.onChipLabel.Location = new System.Drawing.Point(8, 148);
            this.onChipLabel.Name = "onChipLabel";
            this.onChipLabel.AutoSize = true;
            this.onChipLabel.Text = "On-Chip Pattern";
            this.onChipCombo.Location = new System.Drawing.Point(8, 164);
            this.onChipCombo.Name = "onChipCombo";
            this.onChipCombo.Size = new System.Drawing.Size(100, 21);
            this.onChipCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.onChipCombo.Items.AddRange(new object[] { "Sine", "Square", "Triangle", "File" });
            this.onChipCombo.SelectedIndex = 0;
            this.cyclesLabel.Location = new System.Drawing.Point(116, 148);
            this.cyclesLabel.Name = "cyclesLabel";
            this.cyclesLabel.AutoSize = true;
            this.cyclesLabel.Text = "Cycles";
            this.cyclesNumeric.Location = new System.Drawing.Point(116, 164);
            this.cyclesNumeric.Name = "cyclesNumeric";
            this.cyclesNumeric.Size = new System.Drawing.Size(60, 20);
            this.cyclesNumeric.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            this.cyclesNumeric.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.cyclesNumeric.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.loadPatternButton.Location = new System.Drawing.Point(8, 192);
            this.loadPatternButton.Name = "loadPatternButton";
            this.loadPatternButton.Size = new System.Drawing.Size(100, 23);
            this.loadPatternButton.Text = "Load File...";
            this.loadPatternButton.Click += new System.EventHandler(this.loadPatternButton_Click);
            this.sendOnChipButton.Location = new System.Drawing.Point(116, 192);
            this.sendOnChipButton.Name = "sendOnChipButton";
            this.sendOnChipButton.Size = new System.Drawing.Size(100, 23);
            this.sendOnChipButton.Text = "Send On-Chip";
            this.sendOnChipButton.Click += new System.EventHandler(this.sendOnChipButton_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(780, 400);
            this.Controls.Add(this.rowsPanel);
            this.Controls.Add(this.dacGroup);
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.Text = "LanraLor Signal Generator";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sampleFrequencyNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cyclesNumeric)).EndInit();
            this.dacControlsPanel.ResumeLayout(false);
            this.dacControlsPanel.PerformLayout();
            this.dacGroup.ResumeLayout(false);
            this.dacGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem openMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wavesMenu;
        private System.Windows.Forms.ToolStripMenuItem sineMenuItem;
        private System.Windows.Forms.ToolStripMenuItem noiseMenuItem;
        private System.Windows.Forms.ToolStripMenuItem multiChannelMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearMenuItem;
        private System.Windows.Forms.ToolStripMenuItem plotMenu;
        private System.Windows.Forms.ToolStripMenuItem timePlotMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spectrumMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsMenu;
        private System.Windows.Forms.ToolStripMenuItem serialGeneratorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem temperatureMenuItem;
        private System.Windows.Forms.ToolStripMenuItem installDriversMenuItem;
        private System.Windows.Forms.Panel headerPanel;
        private System.Windows.Forms.Label numSamplesLabel;
        private Linear.UpdownTextBox numSamplesUpdown;
        private System.Windows.Forms.Label sampleFrequencyLabel;
        private System.Windows.Forms.NumericUpDown sampleFrequencyNumeric;
        private System.Windows.Forms.Label columnsLabel;
        private System.Windows.Forms.Label centerColumnLabel;
        private System.Windows.Forms.Label bandwidthColumnLabel;
        private System.Windows.Forms.Label attenuationColumnLabel;
        private System.Windows.Forms.FlowLayoutPanel rowsPanel;
        private System.Windows.Forms.GroupBox dacGroup;
        private System.Windows.Forms.Button connectButton;
        private System.Windows.Forms.Button cancelConnectButton;
        private System.Windows.Forms.ProgressBar connectProgress;
        private System.Windows.Forms.Label dacNameLabel;
        private System.Windows.Forms.Panel dacControlsPanel;
        private System.Windows.Forms.CheckBox devicePowerCheck;
        private System.Windows.Forms.CheckBox dacPowerCheck;
        private System.Windows.Forms.CheckBox dataEnableCheck;
        private System.Windows.Forms.CheckBox tempReadCheck;
        private System.Windows.Forms.Label gainLabel;
        private Linear.UpdownTextBox gainUpdown;
        private System.Windows.Forms.Label registerStatusLabel;
        private System.Windows.Forms.Button sendButton;
        private System.Windows.Forms.CheckBox dualPortCheck;
        private System.Windows.Forms.Label fpgaStatusLabel;
        private System.Windows.Forms.Label onChipLabel;
        private System.Windows.Forms.ComboBox onChipCombo;
        private System.Windows.Forms.Label cyclesLabel;
        private System.Windows.Forms.NumericUpDown cyclesNumeric;
        private System.Windows.Forms.Button loadPatternButton;
        private System.Windows.Forms.Button sendOnChipButton;
    }
}
