using System;
using System.Drawing;
using System.Windows.Forms;
namespace Linear {

    public partial class UpdownControl : UserControl {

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
            this.fastDownButton = new UpdownButton();
            this.downButton = new UpdownButton();
            this.fastUpButton = new UpdownButton();
            this.upButton = new UpdownButton();
            this.SuspendLayout();
            // 
            // fastDownButton
            // 
            this.fastDownButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
            this.fastDownButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.fastDownButton.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.fastDownButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fastDownButton.Image = global::UpdownButton.Properties.Resources.FastDownArrow1;
            this.fastDownButton.Location = new System.Drawing.Point(14, 10);
            this.fastDownButton.Margin = new System.Windows.Forms.Padding(0);
            this.fastDownButton.Name = "fastDownButton";
            this.fastDownButton.Size = new System.Drawing.Size(20, 10);
            this.fastDownButton.TabIndex = 0;
            this.fastDownButton.UseVisualStyleBackColor = true;
            this.fastDownButton.Click += new System.EventHandler(this.downButton_Click);
            this.fastDownButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.fastDownButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // downButton
            // 
            this.downButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
            this.downButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.downButton.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.downButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.downButton.Image = global::UpdownButton.Properties.Resources.DownArrow;
            this.downButton.Location = new System.Drawing.Point(0, 10);
            this.downButton.Margin = new System.Windows.Forms.Padding(0);
            this.downButton.Name = "downButton";
            this.downButton.Size = new System.Drawing.Size(14, 10);
            this.downButton.TabIndex = 0;
            this.downButton.UseVisualStyleBackColor = true;
            this.downButton.Click += new System.EventHandler(this.downButton_Click);
            this.downButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.downButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // fastUpButton
            // 
            this.fastUpButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
            this.fastUpButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.fastUpButton.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.fastUpButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fastUpButton.Image = global::UpdownButton.Properties.Resources.FastUpArrow1;
            this.fastUpButton.Location = new System.Drawing.Point(14, 0);
            this.fastUpButton.Margin = new System.Windows.Forms.Padding(0);
            this.fastUpButton.Name = "fastUpButton";
            this.fastUpButton.Size = new System.Drawing.Size(20, 10);
            this.fastUpButton.TabIndex = 0;
            this.fastUpButton.UseVisualStyleBackColor = true;
            this.fastUpButton.Click += new System.EventHandler(this.upButton_Click);
            this.fastUpButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.fastUpButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // upButton
            // 
            this.upButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
            this.upButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.upButton.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.upButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.upButton.Image = global::UpdownButton.Properties.Resources.UpArrow;
            this.upButton.Location = new System.Drawing.Point(0, 0);
            this.upButton.Margin = new System.Windows.Forms.Padding(0);
            this.upButton.Name = "upButton";
            this.upButton.Size = new System.Drawing.Size(14, 10);
            this.upButton.TabIndex = 0;
            this.upButton.UseVisualStyleBackColor = true;
            this.upButton.Click += new System.EventHandler(this.upButton_Click);
            this.upButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.upButton.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // UpdownControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.fastDownButton);
            this.Controls.Add(this.downButton);
            this.Controls.Add(this.fastUpButton);
            this.Controls.Add(this.upButton);
            this.Name = "UpdownControl";
            this.Size = new System.Drawing.Size(34, 20);
            this.ResumeLayout(false);

        }
        #endregion

        private UpdownButton upButton;
        private UpdownButton downButton;
        private UpdownButton fastUpButton;
        private UpdownButton fastDownButton;
    }
}
