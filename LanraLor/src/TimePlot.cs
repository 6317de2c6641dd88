using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Linear.LanraLor
{
    public partial class TimePlot : Form
    {
        /// <summary>
        /// Private so plots are only created and shown through Plot.
        /// </summary>
        private TimePlot()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Plot (potentially) IQ data, time data, or any other data.
        /// </summary>
        /// <param name="data">Data to plot.</param>
        /// <param name="sampleFreq">Rate of sampling (for time plots).</param>
        /// <param name="location">Location on the screen of the plot.</param>
        /// <param name="title">Title to use for the plot.</param>
        /// <param name="isDualPort">Is the data from a dual-port or single port system? This determines
        /// how the data is interpreted.</param>
        public static void Plot(double[] data, double sampleFreq, Point location, string title = null, bool isDualPort = true)
        {
            TimePlot timePlot = new TimePlot();
            if (title != null)
                timePlot.Text = title;

            int numSamples = data.Length;
            // Multiplying the period in seconds by 1e6 gives the microseconds the X axis is titled
            // with, so at 1 MHz sample i is plotted at i μs.
            double samplePeriod = 1 / sampleFreq;
            if (isDualPort)
            {
                for (int i = 0; i < numSamples; ++i)
                    timePlot.TimeChart.Series[0].Points.AddXY(i * samplePeriod * 1e6, data[i]);
            }
            else
            {
                // Only even-indexed samples are plotted, against the point index rather than time.
                // 8 samples give 4 points.
                for (int i = 0; i < data.Length; i += 2)
                    timePlot.TimeChart.Series[0].Points.Add(new double[] { data[i] });
            }

            timePlot.StartPosition = FormStartPosition.Manual;
            timePlot.Location = location;
            timePlot.Show();
        }

        private void zoomResetButton_Click(object sender, EventArgs e)
        {
            var xScaleView = TimeChart.ChartAreas[0].AxisX.ScaleView;
            var yScaleView = TimeChart.ChartAreas[0].AxisY.ScaleView;

            // Repeats until IsZoomed is false so every stacked zoom level is undone, not just the
            // last one.
            while (xScaleView.IsZoomed)
                xScaleView.ZoomReset();
            while (yScaleView.IsZoomed)
                yScaleView.ZoomReset();
        }

        private void xZoomButton_CheckedChanged(object sender, EventArgs e)
        {
            bool isChecked = xZoomButton.Checked;

            // Zoom X only turns off both Y zoom and the Y cursor. Unchecking turns them back on.
            TimeChart.ChartAreas[0].AxisY.ScaleView.Zoomable = !isChecked;
            TimeChart.ChartAreas[0].CursorY.IsUserEnabled = !isChecked;
        }

        private void TimePlot_Load(object sender, EventArgs e)
        {
            // Interval 0 lets the cursor sit between samples instead of snapping.
            TimeChart.ChartAreas[0].CursorX.Interval = 0;
            var xScaleView = TimeChart.ChartAreas[0].AxisX.ScaleView;
            xScaleView.MinSizeType = DateTimeIntervalType.Number;
            xScaleView.SmallScrollMinSizeType = DateTimeIntervalType.Number;
            xScaleView.SmallScrollSizeType = DateTimeIntervalType.Number;
            // Allows zooming and scrolling down to 0.0001 μs on the numeric X axis.
            xScaleView.SmallScrollMinSize = 0.0001;
            xScaleView.SmallScrollSize = 0.0001;
            xScaleView.MinSize = 0.0001;
        }
    }
}
