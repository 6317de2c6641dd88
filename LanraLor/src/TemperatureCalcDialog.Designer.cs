namespace Linear.LanraLor
{
    partial class TemperatureCalcDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemperatureCalcDialog));
            this.voltageNumeric = new System.Windows.Forms.NumericUpDown();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.celsiusFahrenheit = new System.Windows.Forms.Label();
            this.calculationLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.closeButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.voltageNumeric)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // voltageNumeric
            // 
            this.voltageNumeric.DecimalPlaces = 3;
            this.voltageNumeric.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.voltageNumeric.Location = new System.Drawing.Point(9, 29);
            this.voltageNumeric.Maximum = new decimal(new int[] {
            257,
            0,
            0,
            131072});
            this.voltageNumeric.Minimum = new decimal(new int[] {
            507,
            0,
            0,
            196608});
            this.voltageNumeric.Name = "voltageNumeric";
            this.voltageNumeric.Size = new System.Drawing.Size(94, 20);
            this.voltageNumeric.TabIndex = 0;
            this.voltageNumeric.Value = new decimal(new int[] {
            202,
            0,
            0,
            131072});
            this.voltageNumeric.ValueChanged += new System.EventHandler(this.voltageNumeric_ValueChanged);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(142, 29);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(64, 20);
            this.textBox1.TabIndex = 1;
            this.textBox1.Text = "25";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Test Point Voltage";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(139, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Temperature";
            // 
            // celsiusFahrenheit
            // 
            this.celsiusFahrenheit.AutoSize = true;
            this.celsiusFahrenheit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.celsiusFahrenheit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.celsiusFahrenheit.ForeColor = System.Drawing.Color.MediumBlue;
            this.celsiusFahrenheit.Location = new System.Drawing.Point(206, 32);
            this.celsiusFahrenheit.Name = "celsiusFahrenheit";
            this.celsiusFahrenheit.Size = new System.Drawing.Size(18, 13);
            this.celsiusFahrenheit.TabIndex = 4;
            this.celsiusFahrenheit.Text = "°C";
            this.celsiusFahrenheit.Click += new System.EventHandler(this.celsiusFahrenheit_Click);
            // 
            // calculationLabel
            // 
            this.calculationLabel.AutoSize = true;
            this.calculationLabel.Location = new System.Drawing.Point(6, 52);
            this.calculationLabel.Name = "calculationLabel";
            this.calculationLabel.Size = new System.Drawing.Size(218, 13);
            this.calculationLabel.TabIndex = 5;
            this.calculationLabel.Text = "T_j = 25°C + (2.02V - V_tspt) / (0.0055 V/°C)";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.closeButton);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.calculationLabel);
            this.panel1.Controls.Add(this.voltageNumeric);
            this.panel1.Controls.Add(this.celsiusFahrenheit);
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(241, 107);
            this.panel1.TabIndex = 6;
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(85, 74);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 6;
            this.closeButton.Text = "Dismiss";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // TemperatureCalcDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(241, 107);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TemperatureCalcDialog";
            this.Text = "Temperature Calculator";
            ((System.ComponentModel.ISupportInitialize)(this.voltageNumeric)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NumericUpDown voltageNumeric;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label celsiusFahrenheit;
        private System.Windows.Forms.Label calculationLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button closeButton;
    }
}
