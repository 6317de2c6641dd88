namespace Linear.LanraLor
{
    partial class TimePlot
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimePlot));
            this.TimeChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.zoomResetButton = new System.Windows.Forms.Button();
            this.xZoomButton = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.TimeChart)).BeginInit();
            this.SuspendLayout();
            // 
            // TimeChart
            // 
            this.TimeChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TimeChart.AntiAliasing = System.Windows.Forms.DataVisualization.Charting.AntiAliasingStyles.Text;
            chartArea1.Area3DStyle.LightStyle = System.Windows.Forms.DataVisualization.Charting.LightStyle.None;
            chartArea1.AxisX.Crossing = double.MinValue;
            chartArea1.AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            chartArea1.AxisX.LabelStyle.Format = "0.####";
            chartArea1.AxisX.Minimum = 0D;
            chartArea1.AxisX.Title = "Time (μs)";
            chartArea1.AxisX.TitleFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chartArea1.AxisY.Title = "Counts";
            chartArea1.AxisY.TitleFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chartArea1.CursorX.IsUserEnabled = true;
            chartArea1.CursorX.IsUserSelectionEnabled = true;
            chartArea1.CursorY.IsUserEnabled = true;
            chartArea1.CursorY.IsUserSelectionEnabled = true;
            chartArea1.Name = "ChartArea1";
            this.TimeChart.ChartAreas.Add(chartArea1);
            this.TimeChart.Location = new System.Drawing.Point(0, 0);
            this.TimeChart.Name = "TimeChart";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series1.IsVisibleInLegend = false;
            series1.Name = "Time Series";
            this.TimeChart.Series.Add(series1);
            this.TimeChart.Size = new System.Drawing.Size(615, 456);
            this.TimeChart.TabIndex = 1;
            this.TimeChart.Text = "chart1";
            // 
            // zoomResetButton
            // 
            this.zoomResetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.zoomResetButton.Location = new System.Drawing.Point(13, 462);
            this.zoomResetButton.Name = "zoomResetButton";
            this.zoomResetButton.Size = new System.Drawing.Size(75, 23);
            this.zoomResetButton.TabIndex = 2;
            this.zoomResetButton.Text = "Reset Zoom";
            this.toolTip1.SetToolTip(this.zoomResetButton, "Click to return to original view (no zoom).");
            this.zoomResetButton.UseVisualStyleBackColor = true;
            this.zoomResetButton.Click += new System.EventHandler(this.zoomResetButton_Click);
            // 
            // xZoomButton
            // 
            this.xZoomButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.xZoomButton.AutoSize = true;
            this.xZoomButton.Location = new System.Drawing.Point(469, 466);
            this.xZoomButton.Name = "xZoomButton";
            this.xZoomButton.Size = new System.Drawing.Size(87, 17);
            this.xZoomButton.TabIndex = 3;
            this.xZoomButton.Text = "Zoom X Only";
            this.toolTip1.SetToolTip(this.xZoomButton, "Do not allow Y axis zoom.");
            this.xZoomButton.UseVisualStyleBackColor = true;
            this.xZoomButton.CheckedChanged += new System.EventHandler(this.xZoomButton_CheckedChanged);
            // 
            // TimePlot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(615, 491);
            this.Controls.Add(this.xZoomButton);
            this.Controls.Add(this.zoomResetButton);
            this.Controls.Add(this.TimeChart);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TimePlot";
            this.Text = "Plot";
            this.Load += new System.EventHandler(this.TimePlot_Load);
            ((System.ComponentModel.ISupportInitialize)(this.TimeChart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataVisualization.Charting.Chart TimeChart;
        private System.Windows.Forms.Button zoomResetButton;
        private System.Windows.Forms.CheckBox xZoomButton;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
