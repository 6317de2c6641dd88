/*
 * Opens TimePlot and FreqPlot windows through their static Plot methods and finds each as the last
 * open form of its type. Points reads the first chart series back as x, y pairs. The tests cover
 * time-axis spacing and single-port halving, zoom reset and X-only zoom, frequency bin spacing
 * with its -150 floor, the second-Nyquist view, and a full-scale coherent tone plotted from
 * MainForm's spectrum menu.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Linear.LanraLor;
using Xunit;
using static Tests.Helpers;

namespace Tests
{
    public class PlotTests
    {
        static T Opened<T>() where T : Form
        {
            // The newest open form of the type is the one just opened.
            return Application.OpenForms.OfType<T>().Last();
        }

        static double[][] Points(Chart chart)
        {
            return chart.Series[0].Points.Select(p => new[] { p.XValue, p.YValues[0] }).ToArray();
        }

        [Fact]
        public void TimePlotShowsDualPortTimesAndHalvesSinglePortData()
        {
            var data = new double[] { 1, 2, 3, 4, 5, 6 };
            TimePlot.Plot(data, 2e6, Point.Empty, "Time");
            var plot = Opened<TimePlot>();
            Assert.Equal("Time", plot.Text);
            // At 2 MHz samples are 0.5 apart on the time axis.
            Assert.Equal(new[] { 0, 0.5, 1, 1.5, 2, 2.5 }, Points(Field<Chart>(plot, "TimeChart")).Select(p => p[0]));
            Assert.Equal(data, Points(Field<Chart>(plot, "TimeChart")).Select(p => p[1]));
            plot.Close();
            TimePlot.Plot(data, 2e6, Point.Empty, null, false);
            plot = Opened<TimePlot>();
            // With the final false argument only samples 1, 3 and 5 are kept, and they are placed
            // 1 apart.
            Assert.Equal(new[] { new double[] { 0, 1 }, new double[] { 1, 3 }, new double[] { 2, 5 } }, Points(Field<Chart>(plot, "TimeChart")));
            plot.Close();
        }

        [Fact]
        public void ResetZoomUndoesEveryLevelAndZoomXOnlyLocksY()
        {
            TimePlot.Plot(new double[] { 1, 2, 3, 4 }, 1e6, Point.Empty);
            var plot = Opened<TimePlot>();
            var area = Field<Chart>(plot, "TimeChart").ChartAreas[0];
            area.AxisX.ScaleView.Zoom(0, 2);
            area.AxisX.ScaleView.Zoom(0, 1);
            area.AxisY.ScaleView.Zoom(1, 2);
            // Two X zoom levels and one Y level are all cleared by a single reset click.
            Click(Field<Button>(plot, "zoomResetButton"));
            Assert.False(area.AxisX.ScaleView.IsZoomed);
            Assert.False(area.AxisY.ScaleView.IsZoomed);
            var xOnly = Field<CheckBox>(plot, "xZoomButton");
            // The X-only box locks Y zooming and the Y cursor and leaves X zoomable; clearing the
            // box makes Y zoomable again.
            xOnly.Checked = true;
            Assert.False(area.AxisY.ScaleView.Zoomable);
            Assert.False(area.CursorY.IsUserEnabled);
            Assert.True(area.AxisX.ScaleView.Zoomable);
            xOnly.Checked = false;
            Assert.True(area.AxisY.ScaleView.Zoomable);
            plot.Close();
        }

        [Fact]
        public void FreqPlotSpacesBinsInMHzFloorsAt150AndShowsTheSecondNyquist()
        {
            var data = new[] { -10, double.NegativeInfinity, -200, -20, -30, -40, -50, -60 };
            FreqPlot.Plot(data, 8e6, Point.Empty, "Spectrum");
            var plot = Opened<FreqPlot>();
            var chart = Field<Chart>(plot, "FrequencyChart");
            // Eight bins at 8 MHz are 1 MHz apart. Only the first half is drawn, and both
            // -infinity and -200 are raised to -150.
            Assert.Equal(new[] { new double[] { 0, -10 }, new double[] { 1, -150 }, new double[] { 2, -150 }, new double[] { 3, -20 } }, Points(chart));
            Field<CheckBox>(plot, "secondNyquistCheck").Checked = true;
            // With the second Nyquist shown, all eight bins appear, ending at -60.
            Assert.Equal(Enumerable.Range(0, 8).Select(i => (double)i), Points(chart).Select(p => p[0]));
            Assert.Equal(-60, Points(chart)[7][1]);
            var x = chart.ChartAreas[0].AxisX.ScaleView;
            x.Zoom(1, 2);
            x.Zoom(1, 1.5);
            Click(Field<Button>(plot, "resetZoom"));
            Assert.False(x.IsZoomed);
            plot.Close();
        }

        [Fact]
        public void SpectrumOfAFullScaleTonePeaksAtZeroDBFSInItsBin()
        {
            var form = new MainForm();
            // 1024 samples at the default 2400 MHz.
            Field<Linear.UpdownTextBox>(form, "numSamplesUpdown").Value = 0;
            string path = System.IO.Path.GetTempFileName();
            // The tone sits exactly on bin 100, 100 × 2400e6 / 1024 Hz, so it leaks into no other
            // bin.
            System.IO.File.WriteAllText(path, SigGenTests.Sine(0, 100 * 2400e6 / 1024).SaveToString());
            form.OpenWaves(path);
            int before = Application.OpenForms.Count;
            Field<ToolStripMenuItem>(form, "spectrumMenuItem").PerformClick();
            // Waits until the spectrum window has opened.
            Assert.True(PumpUntil(() => Application.OpenForms.Count > before));
            var plot = Opened<FreqPlot>();
            var points = Points(Field<Chart>(plot, "FrequencyChart"));
            // 1024 samples give 512 bins below Nyquist.
            Assert.Equal(512, points.Length);
            var peak = points.OrderBy(p => p[1]).Last();
            // The peak is at 100 × 2400 / 1024 = 234.375 MHz, at 0 dBFS, and every other point
            // lies below -80.
            Assert.Equal(100 * 2400.0 / 1024, peak[0], 6);
            Assert.Equal(0, peak[1], 2);
            Assert.All(points.Where(p => p != peak), p => Assert.True(p[1] < -80));
            plot.Close();
        }
    }
}
