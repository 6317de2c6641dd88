namespace Linear.LanraLor
{
    partial class WaveParamsRow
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.inGeneratorCheck = new System.Windows.Forms.CheckBox();
            this.typeLabel = new System.Windows.Forms.Label();
            this.centerFreqControl = new Linear.Utils.FrequencyControl();
            this.bandwidthFreqControl = new Linear.Utils.FrequencyControl();
            this.attenuationNumeric = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.attenuationNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // inGeneratorCheck
            // 
            this.inGeneratorCheck.Location = new System.Drawing.Point(3, 3);
            this.inGeneratorCheck.Name = "inGeneratorCheck";
            this.inGeneratorCheck.Size = new System.Drawing.Size(18, 20);
            this.inGeneratorCheck.TabIndex = 0;
            this.inGeneratorCheck.CheckedChanged += new System.EventHandler(this.value_Changed);
            // 
            // typeLabel
            // 
            this.typeLabel.AutoEllipsis = true;
            this.typeLabel.Location = new System.Drawing.Point(24, 6);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.Size = new System.Drawing.Size(100, 16);
            this.typeLabel.TabIndex = 1;
            // 
            // centerFreqControl
            // 
            this.centerFreqControl.Location = new System.Drawing.Point(128, 3);
            this.centerFreqControl.Name = "centerFreqControl";
            this.centerFreqControl.Size = new System.Drawing.Size(110, 20);
            this.centerFreqControl.TabIndex = 2;
            this.centerFreqControl.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // bandwidthFreqControl
            // 
            this.bandwidthFreqControl.Location = new System.Drawing.Point(244, 3);
            this.bandwidthFreqControl.Name = "bandwidthFreqControl";
            this.bandwidthFreqControl.Size = new System.Drawing.Size(110, 20);
            this.bandwidthFreqControl.TabIndex = 3;
            this.bandwidthFreqControl.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // attenuationNumeric
            // 
            this.attenuationNumeric.DecimalPlaces = 2;
            this.attenuationNumeric.Location = new System.Drawing.Point(360, 3);
            this.attenuationNumeric.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
            this.attenuationNumeric.Name = "attenuationNumeric";
            this.attenuationNumeric.Size = new System.Drawing.Size(80, 20);
            this.attenuationNumeric.TabIndex = 4;
            this.attenuationNumeric.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // WaveParamsRow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.inGeneratorCheck);
            this.Controls.Add(this.typeLabel);
            this.Controls.Add(this.centerFreqControl);
            this.Controls.Add(this.bandwidthFreqControl);
            this.Controls.Add(this.attenuationNumeric);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "WaveParamsRow";
            this.Size = new System.Drawing.Size(446, 26);
            ((System.ComponentModel.ISupportInitialize)(this.attenuationNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox inGeneratorCheck;
        private System.Windows.Forms.Label typeLabel;
        private Linear.Utils.FrequencyControl centerFreqControl;
        private Linear.Utils.FrequencyControl bandwidthFreqControl;
        private System.Windows.Forms.NumericUpDown attenuationNumeric;
    }
}
