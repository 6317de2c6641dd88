/*
 * Shows a power spectrum in a non-modal chart window. Plot builds the form, fills the chart
 * through setData and shows it at a given screen position. The checkbox re-runs setData to switch
 * between the first Nyquist zone and the full 0 to Fs range, and the button undoes every zoom
 * step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Linear.Utils;

namespace Linear.LanraLor
{
    public class FreqPlot : Form
    {
        /// <summary>
        /// Power per frequency bin in dB; the whole array spans 0 to sampleFreq.
        /// </summary>
        private double[] data;
        private double sampleFreq;
        private System.Windows.Forms.DataVisualization.Charting.Chart FrequencyChart;
        private Button resetZoom;
        private CheckBox secondNyquistCheck;
        private ToolTip toolTip1;
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// private constructor (use Plot method to show new FreqPlot windows)
        /// </summary>
        /// <param name="data">spectrum data (power in dB per frequency bin)</param>
        /// <param name="sampleFreq">sample frequency</param>
        private FreqPlot(double[] data, double sampleFreq)
        {
            InitializeComponent();
            this.data = data;
            this.sampleFreq = sampleFreq;            
        }

        /// <summary>
        /// Shows a new FreqPlot window for the given data
        /// </summary>
        public static void Plot(double[] data, double sampleFreq, Point location, string title = null)
        {
            FreqPlot plot = new FreqPlot(data, sampleFreq);
            if (title != null) plot.Text = title;
            // The chart is filled before Show, so the window appears already populated.
            plot.setData();
            plot.StartPosition = FormStartPosition.Manual;
            plot.Location = location;
            plot.Show();            
        }

        private void setData()
        {
            this.Cursor = Cursors.WaitCursor;
            int len = data.Length;
            
            // handle nyquist zone setting
            if (!secondNyquistCheck.Checked) len /= 2;

            // assemble into points
            var points = FrequencyChart.Series[0].Points;
            // Suspending updates avoids redrawing the chart for each point removed and added.
            points.SuspendUpdates();
            while (points.Count > 0) points.RemoveAt(points.Count - 1);
            points.Clear();
            for (int i = 0; i < len; i++)
            {
                // The floor at -150 dB matches the Y axis minimum, so very low or infinite
                // negative values plot at the bottom edge.
                double val = Math.Max(-150, data[i]);
                // Bin spacing stays Fs/data.Length either way. With 65536 points at 2.4 GHz,
                // unchecked gives 2.4e9/32768/2 = 36621.09375 Hz over about 1200 MHz; checked
                // gives 2.4e9/65536, the same spacing, over 2400 MHz.
                double binWidth = sampleFreq / len;
                if (!secondNyquistCheck.Checked) binWidth /= 2;
                // X values are in MHz to match the axis title.
                points.AddXY(i * binWidth / 1e6, val);
            }
            points.ResumeUpdates();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Each ZoomReset undoes one step of the zoom history, so each axis loops until no zoom
        /// remains.
        /// </summary>
        private void resetZoom_Click(object sender, EventArgs e)
        {
            var xZoom = FrequencyChart.ChartAreas[0].AxisX.ScaleView;
            var yZoom = FrequencyChart.ChartAreas[0].AxisY.ScaleView;
            while (xZoom.IsZoomed) xZoom.ZoomReset();
            while (yZoom.IsZoomed) yZoom.ZoomReset();
        }

        private void secondNyquistCheck_CheckedChanged(object sender, EventArgs e)
        {
            setData();
        }

        private void FreqPlot_Load(object sender, EventArgs e)
        {
            // setup axis tick marks and mouse selection
            FrequencyChart.ChartAreas[0].CursorX.Interval = 0;

            // make zooming smoother
            var xScaleView = FrequencyChart.ChartAreas[0].AxisX.ScaleView;
            // Sizes are treated as plain numbers, not date intervals; 1e-6 on this MHz axis lets
            // zoom and scroll reach 1 Hz.
            xScaleView.MinSizeType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            xScaleView.SmallScrollMinSizeType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            xScaleView.SmallScrollSizeType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            xScaleView.SmallScrollMinSize = 1e-6;
            xScaleView.SmallScrollSize = 1e-6;
            xScaleView.MinSize = 1e-6;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreqPlot));
            this.FrequencyChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.resetZoom = new System.Windows.Forms.Button();
            this.secondNyquistCheck = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.FrequencyChart)).BeginInit();
            this.SuspendLayout();
            // 
            // FrequencyChart
            // 
            this.FrequencyChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FrequencyChart.AntiAliasing = System.Windows.Forms.DataVisualization.Charting.AntiAliasingStyles.Text;
            chartArea1.Area3DStyle.LightStyle = System.Windows.Forms.DataVisualization.Charting.LightStyle.None;
            chartArea1.AxisX.Crossing = -1.7976931348623157E+308D;
            chartArea1.AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            chartArea1.AxisX.LabelStyle.Format = "0.####";
            chartArea1.AxisX.Minimum = 0D;
            chartArea1.AxisX.Title = "Frequency (MHz)";
            chartArea1.AxisX.TitleFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chartArea1.AxisY.Crossing = -1.7976931348623157E+308D;
            chartArea1.AxisY.Minimum = -150D;
            chartArea1.AxisY.Title = "Power (dB)";
            chartArea1.AxisY.TitleFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chartArea1.CursorX.IsUserEnabled = true;
            chartArea1.CursorX.IsUserSelectionEnabled = true;
            chartArea1.CursorY.IsUserEnabled = true;
            chartArea1.CursorY.IsUserSelectionEnabled = true;
            chartArea1.Name = "ChartArea1";
            this.FrequencyChart.ChartAreas.Add(chartArea1);
            this.FrequencyChart.IsSoftShadows = false;
            legend1.Name = "Legend1";
            this.FrequencyChart.Legends.Add(legend1);
            this.FrequencyChart.Location = new System.Drawing.Point(0, 0);
            this.FrequencyChart.Name = "FrequencyChart";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series1.IsVisibleInLegend = false;
            series1.Legend = "Legend1";
            series1.Name = "Frequency Series";
            this.FrequencyChart.Series.Add(series1);
            this.FrequencyChart.Size = new System.Drawing.Size(615, 456);
            this.FrequencyChart.TabIndex = 1;
            this.FrequencyChart.Text = "chart2";
            // 
            // resetZoom
            // 
            this.resetZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.resetZoom.Location = new System.Drawing.Point(13, 463);
            this.resetZoom.Name = "resetZoom";
            this.resetZoom.Size = new System.Drawing.Size(75, 23);
            this.resetZoom.TabIndex = 2;
            this.resetZoom.Text = "Reset Zoom";
            this.toolTip1.SetToolTip(this.resetZoom, "Click to return to original view (no zoom).");
            this.resetZoom.UseVisualStyleBackColor = true;
            this.resetZoom.Click += new System.EventHandler(this.resetZoom_Click);
            // 
            // secondNyquistCheck
            // 
            this.secondNyquistCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.secondNyquistCheck.AutoSize = true;
            this.secondNyquistCheck.Location = new System.Drawing.Point(428, 467);
            this.secondNyquistCheck.Name = "secondNyquistCheck";
            this.secondNyquistCheck.Size = new System.Drawing.Size(131, 17);
            this.secondNyquistCheck.TabIndex = 3;
            this.secondNyquistCheck.Text = "Show Second Nyquist";
            this.toolTip1.SetToolTip(this.secondNyquistCheck, "Plot shows second nyquist zone (Fs/2 - Fs) when checked. Click to changed.");
            this.secondNyquistCheck.UseVisualStyleBackColor = true;
            this.secondNyquistCheck.CheckedChanged += new System.EventHandler(this.secondNyquistCheck_CheckedChanged);
            // 
            // FreqPlot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(615, 491);
            this.Controls.Add(this.secondNyquistCheck);
            this.Controls.Add(this.resetZoom);
            this.Controls.Add(this.FrequencyChart);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FreqPlot";
            this.Text = "FreqPlot";
            this.Load += new System.EventHandler(this.FreqPlot_Load);
            ((System.ComponentModel.ISupportInitialize)(this.FrequencyChart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
