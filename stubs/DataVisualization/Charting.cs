// Stand-in for System.Windows.Forms.DataVisualization, a renderer that Mono has only as an empty
// shell: just the types and members that TimePlot and FreqPlot use. Chart draws each FastLine
// series inside the axes' current view, with axis titles and labels; a mouse drag zooms an axis
// whose cursor allows selection and whose ScaleView is zoomable, one stacked level a drag.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum AntiAliasingStyles { None, Text, Graphics, All }
    public enum LightStyle { None, Simplistic, Realistic }
    public enum IntervalAutoMode { FixedCount, VariableCount }
    public enum SeriesChartType { Point, Line, FastLine }
    public enum DateTimeIntervalType { Auto, Number, Years, Months, Weeks, Days, Hours, Minutes, Seconds, Milliseconds, NotSet }

    public class ChartArea3DStyle
    {
        public LightStyle LightStyle { get; set; }
    }

    public class LabelStyle
    {
        public string Format { get; set; }
    }

    public class Cursor
    {
        public bool IsUserEnabled { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
        public double Interval { get; set; }
    }

    /// <summary>The shown part of an axis: each Zoom stacks a level, ZoomReset takes one off.</summary>
    public class AxisScaleView
    {
        private readonly Stack<Tuple<double, double>> levels = new Stack<Tuple<double, double>>();

        public AxisScaleView()
        {
            Zoomable = true;
        }

        public bool Zoomable { get; set; }
        public bool IsZoomed { get { return levels.Count > 0; } }
        public DateTimeIntervalType MinSizeType { get; set; }
        public DateTimeIntervalType SmallScrollMinSizeType { get; set; }
        public DateTimeIntervalType SmallScrollSizeType { get; set; }
        public double MinSize { get; set; }
        public double SmallScrollMinSize { get; set; }
        public double SmallScrollSize { get; set; }
        internal Tuple<double, double> View { get { return IsZoomed ? levels.Peek() : null; } }
        internal Control Chart { get; set; }

        public void Zoom(double viewStart, double viewEnd)
        {
            double size = Math.Max(viewEnd - viewStart, MinSize);
            levels.Push(Tuple.Create(viewStart, viewStart + size));
            if (Chart != null)
                Chart.Invalidate();
        }

        public void ZoomReset()
        {
            if (IsZoomed)
                levels.Pop();
            if (Chart != null)
                Chart.Invalidate();
        }
    }

    public class Axis
    {
        public Axis()
        {
            Minimum = double.NaN;
            LabelStyle = new LabelStyle();
            ScaleView = new AxisScaleView();
            TitleFont = SystemFonts.DefaultFont;
        }

        public double Crossing { get; set; }
        public IntervalAutoMode IntervalAutoMode { get; set; }
        public LabelStyle LabelStyle { get; set; }
        public double Minimum { get; set; }
        public string Title { get; set; }
        public Font TitleFont { get; set; }
        public AxisScaleView ScaleView { get; private set; }

        /// <summary>The shown range: the zoomed view, else Minimum (when set) to the data's end.</summary>
        internal Tuple<double, double> Range(IEnumerable<double> values)
        {
            if (ScaleView.View != null)
                return ScaleView.View;
            double min = values.DefaultIfEmpty(0).Min(), max = values.DefaultIfEmpty(1).Max();
            if (!double.IsNaN(Minimum))
                min = Minimum;
            if (max <= min)
                max = min + 1;
            return Tuple.Create(min, max);
        }
    }

    public class ChartArea
    {
        public ChartArea()
        {
            Area3DStyle = new ChartArea3DStyle();
            AxisX = new Axis();
            AxisY = new Axis();
            CursorX = new Cursor();
            CursorY = new Cursor();
        }

        public string Name { get; set; }
        public ChartArea3DStyle Area3DStyle { get; private set; }
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public Cursor CursorX { get; private set; }
        public Cursor CursorY { get; private set; }
    }

    public class Legend
    {
        public string Name { get; set; }
    }

    public class DataPoint
    {
        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new[] { yValue };
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Chart chart;

        internal DataPointCollection(Chart chart)
        {
            this.chart = chart;
        }

        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
            return Count - 1;
        }

        /// <summary>A point of Y values only stands at its index.</summary>
        public DataPoint Add(params double[] y)
        {
            // Only y[0] is kept, where the library's point stores every Y value passed.
            var point = new DataPoint(Count, y[0]);
            Add(point);
            return point;
        }

        public void SuspendUpdates()
        {
            // This is a flag, not a count, so one ResumeUpdates ends any number of SuspendUpdates
            // calls; the library expects the calls to be matched in pairs.
            chart.updatesSuspended = true;
        }

        public void ResumeUpdates()
        {
            chart.updatesSuspended = false;
            chart.Invalidate();
        }
    }

    public class Series
    {
        public string Name { get; set; }
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        public SeriesChartType ChartType { get; set; }
        public bool IsVisibleInLegend { get; set; }
        public DataPointCollection Points { get; internal set; }
    }

    public class Chart : Control, ISupportInitialize
    {
        internal bool updatesSuspended;
        private Point? dragStart;
        private Point dragEnd;

        public Chart()
        {
            ChartAreas = new ChartAreaCollection(this);
            Series = new SeriesCollection(this);
            Legends = new List<Legend>();
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        public AntiAliasingStyles AntiAliasing { get; set; }
        public bool IsSoftShadows { get; set; }
        public ChartAreaCollection ChartAreas { get; private set; }
        public SeriesCollection Series { get; private set; }
        public List<Legend> Legends { get; private set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public class ChartAreaCollection : Collection<ChartArea>
        {
            private readonly Chart chart;

            internal ChartAreaCollection(Chart chart)
            {
                this.chart = chart;
            }

            protected override void InsertItem(int index, ChartArea item)
            {
                item.AxisX.ScaleView.Chart = item.AxisY.ScaleView.Chart = chart;
                base.InsertItem(index, item);
            }
        }

        public class SeriesCollection : Collection<Series>
        {
            private readonly Chart chart;

            internal SeriesCollection(Chart chart)
            {
                this.chart = chart;
            }

            protected override void InsertItem(int index, Series item)
            {
                item.Points = new DataPointCollection(chart);
                base.InsertItem(index, item);
            }
        }

        private Rectangle plotArea
        {
            get { return new Rectangle(85, 10, Math.Max(1, Width - 105), Math.Max(1, Height - 60)); }
        }

        private IEnumerable<DataPoint> points(ChartArea area)
        {
            return Series.Where(s => s.ChartArea == area.Name || ChartAreas.Count == 1).SelectMany(s => s.Points);
        }

        private static string label(Axis axis, double value)
        {
            return value.ToString(string.IsNullOrEmpty(axis.LabelStyle.Format) ? "G5" : axis.LabelStyle.Format);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0 || updatesSuspended)
                return;
            // Only the first chart area is drawn. When there is one area it takes the points of
            // every series, whatever their ChartArea; the library lays out and draws each area.
            var area = ChartAreas[0];
            var g = e.Graphics;
            var rect = plotArea;
            var x = area.AxisX.Range(points(area).Select(p => p.XValue));
            var y = area.AxisY.Range(points(area).Select(p => p.YValues[0]));
            // Pixels far outside the area are held back so that GDI+ can still draw the line.
            Func<double, float> px = vx => (float)Math.Max(-1e5, Math.Min(1e5, rect.Left + (vx - x.Item1) / (x.Item2 - x.Item1) * rect.Width));
            Func<double, float> py = vy => (float)Math.Max(-1e5, Math.Min(1e5, rect.Bottom - (vy - y.Item1) / (y.Item2 - y.Item1) * rect.Height));

            g.DrawRectangle(Pens.Black, rect);
            // Each axis gets six evenly spaced labels and no grid lines, whatever IntervalAutoMode
            // says; the library picks round intervals and draws major grid lines.
            for (int i = 0; i <= 5; ++i)
            {
                double vx = x.Item1 + i * (x.Item2 - x.Item1) / 5, vy = y.Item1 + i * (y.Item2 - y.Item1) / 5;
                g.DrawString(label(area.AxisX, vx), Font, Brushes.Black, px(vx) - 15, rect.Bottom + 2);
                g.DrawString(label(area.AxisY, vy), Font, Brushes.Black, 18, py(vy) - 7);
            }
            g.DrawString(area.AxisX.Title, area.AxisX.TitleFont, Brushes.Black, rect.Left + rect.Width / 2 - 30, rect.Bottom + 20);
            g.DrawString(area.AxisY.Title, area.AxisY.TitleFont, Brushes.Black, 2, rect.Top + rect.Height / 2 - 30, new StringFormat(StringFormatFlags.DirectionVertical));

            g.SetClip(rect);
            // Every series is drawn as a blue line, whatever its ChartType, and no legend is
            // drawn; the library draws Point series as markers and shows legends.
            foreach (var series in Series)
            {
                var line = series.Points.Select(p => new PointF(px(p.XValue), py(p.YValues[0]))).ToArray();
                if (line.Length > 1)
                    g.DrawLines(Pens.Blue, line);
            }
            if (dragStart.HasValue)
                g.DrawRectangle(Pens.Gray, Rectangle.FromLTRB(Math.Min(dragStart.Value.X, dragEnd.X), Math.Min(dragStart.Value.Y, dragEnd.Y),
                    Math.Max(dragStart.Value.X, dragEnd.X), Math.Max(dragStart.Value.Y, dragEnd.Y)));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (ChartAreas.Count > 0 && plotArea.Contains(e.Location))
                dragStart = dragEnd = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragStart.HasValue)
            {
                dragEnd = e.Location;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!dragStart.HasValue)
                return;
            var start = dragStart.Value;
            dragStart = null;
            var area = ChartAreas[0];
            var rect = plotArea;
            // The zoom ends exactly at the dragged pixels, with Cursor.Interval ignored; the
            // library snaps the selection to that interval.
            if (Math.Abs(e.X - start.X) > 3 && area.CursorX.IsUserSelectionEnabled && area.AxisX.ScaleView.Zoomable)
            {
                var x = area.AxisX.Range(points(area).Select(p => p.XValue));
                Func<int, double> vx = p => x.Item1 + (double)(p - rect.Left) / rect.Width * (x.Item2 - x.Item1);
                area.AxisX.ScaleView.Zoom(vx(Math.Min(start.X, e.X)), vx(Math.Max(start.X, e.X)));
            }
            if (Math.Abs(e.Y - start.Y) > 3 && area.CursorY.IsUserSelectionEnabled && area.AxisY.ScaleView.Zoomable)
            {
                var y = area.AxisY.Range(points(area).Select(p => p.YValues[0]));
                Func<int, double> vy = p => y.Item1 + (double)(rect.Bottom - p) / rect.Height * (y.Item2 - y.Item1);
                area.AxisY.ScaleView.Zoom(vy(Math.Max(start.Y, e.Y)), vy(Math.Min(start.Y, e.Y)));
            }
            Invalidate();
        }
    }
}
