using System.Windows.Forms;
using System.Drawing;
namespace Linear {

    partial class UpdownTextBox {

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.textBox = new System.Windows.Forms.TextBox();
            this.updownControl1 = new UpdownControl();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Name = "textBox";
            this.textBox.ReadOnly = true;
            this.textBox.Size = new System.Drawing.Size(136, 20);
            this.textBox.TabIndex = 0;
            // 
            // updownControl1
            // 
            this.updownControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.updownControl1.InvertButtons = false;
            this.updownControl1.Location = new System.Drawing.Point(135, 0);
            this.updownControl1.Maximum = 10;
            this.updownControl1.Minimum = 0;
            this.updownControl1.Name = "updownControl1";
            this.updownControl1.Size = new System.Drawing.Size(15, 20);
            this.updownControl1.TabIndex = 1;
            this.updownControl1.Value = 0;
            this.updownControl1.ValueChanged += new UpdownControl.ValueChangedEventHandler(this.updownControl1_ValueChanged);
            // 
            // UpdownTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.updownControl1);
            this.Controls.Add(this.textBox);
            this.Name = "UpdownTextBox";
            this.Size = new System.Drawing.Size(150, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.TextBox textBox;
        private UpdownControl updownControl1;
    }
}
