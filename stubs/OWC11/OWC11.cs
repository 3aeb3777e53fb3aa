// Stand-in for the Office Web Components 11 chart object model (OWC11), the OLE DB data source interface
// (MSDATASRC) and the OLE font (stdole) that the viewer uses. Plain .NET types that keep what is set on them.
using System;
using System.Collections.Generic;

namespace OWC11
{
    public enum ChartChartLayoutEnum { chChartLayoutAutomatic }
    public enum ChartDropZonesEnum { chDropZoneData }
    public enum ChartLineDashStyleEnum { chLineSolid, chLineDashDotDot, chLineLongDash }
    public enum ChartPlotAggregatesEnum { chPlotAggregatesNone, chPlotAggregatesCategories }
    public enum ChartSelectionMarksEnum { chSelectionMarksNone }

    public interface ChLine { ChartLineDashStyleEnum DashStyle { get; set; } }
    public interface ChBorder { ChartLineDashStyleEnum DashStyle { get; set; } }
    public interface ChGridlines { ChLine Line { get; } }
    public interface ChAxis { ChLine Line { get; } ChGridlines MajorGridlines { get; } }
    public interface ChAxes { ChAxis this[int Index] { get; } }
    public interface ChPlotArea { ChBorder Border { get; } }
    public interface ChSeries { ChBorder Border { get; } }
    public interface ChSeriesCollection { int Count { get; } ChSeries this[int Index] { get; } }
    public interface ChChart { ChAxes Axes { get; } ChPlotArea PlotArea { get; } ChSeriesCollection SeriesCollection { get; } }
    public interface ChCharts { ChChart this[int Index] { get; } }
    public interface PivotLabel { bool Visible { get; set; } }
    public interface PivotView { PivotLabel TitleBar { get; } }

    internal class LineStyle : ChLine, ChBorder
    {
        public ChartLineDashStyleEnum DashStyle { get; set; }
    }

    internal class Gridlines : ChGridlines
    {
        public readonly LineStyle Style = new LineStyle();
        public ChLine Line { get { return Style; } }
    }

    internal class Axis : ChAxis
    {
        public readonly LineStyle Style = new LineStyle();
        public readonly Gridlines Grid = new Gridlines();
        public ChLine Line { get { return Style; } }
        public ChGridlines MajorGridlines { get { return Grid; } }
    }

    internal class Series : ChSeries
    {
        public readonly LineStyle Style = new LineStyle();
        public ChBorder Border { get { return Style; } }
    }

    // The one chart of a chart space: category axis (0), value axis (1), plot area and the series, whose names come
    // from the bound data source (or the loaded layout); each series keeps its border style by name.
    internal class Chart : ChChart, ChCharts, ChAxes, ChPlotArea, ChSeriesCollection
    {
        public readonly Axis[] AxisList = { new Axis(), new Axis() };
        public readonly LineStyle PlotBorder = new LineStyle();
        public readonly Dictionary<string, Series> SeriesByName = new Dictionary<string, Series>();
        public Func<IList<string>> SeriesNames;
        public string Type = "Clustered column";

        public ChAxes Axes { get { return this; } }
        public ChPlotArea PlotArea { get { return this; } }
        public ChSeriesCollection SeriesCollection { get { return this; } }
        public ChBorder Border { get { return PlotBorder; } }
        public int Count { get { return SeriesNames().Count; } }

        /// <summary>
        /// Only index 0 exists because a chart space here holds a single chart; in OWC the
        /// collection grows through Charts.Add.
        /// </summary>
        ChChart ChCharts.this[int Index]
        {
            get { if (Index != 0) throw new ArgumentOutOfRangeException(nameof(Index)); return this; }
        }

        ChAxis ChAxes.this[int Index] { get { return AxisList[Index]; } }

        ChSeries ChSeriesCollection.this[int Index] { get { return SeriesFor(SeriesNames()[Index]); } }

        public Series SeriesFor(string name)
        {
            Series s;
            if (!SeriesByName.TryGetValue(name, out s)) SeriesByName[name] = s = new Series();
            return s;
        }
    }

    internal class TitleLabel : PivotLabel, PivotView
    {
        public bool Visible { get; set; } = true;
        public PivotLabel TitleBar { get { return this; } }
    }
}

namespace MSDATASRC
{
    public interface DataSource { }
}

namespace stdole
{
    public class StdFont
    {
        public bool Bold { get; set; }
    }
}
