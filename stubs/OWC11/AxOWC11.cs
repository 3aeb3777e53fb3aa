// Stand-in for the Office Web Components 11 ActiveX wrappers (AxOWC11.AxPivotTable, AxOWC11.AxChartSpace) that the
// viewer shows a view in. Plain WinForms controls, no COM and no OLAP query: they keep what is set on them, give it
// back in XMLData (a layout of their own), show it as text and raise DataChange when the pivot's data changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using OWC11;

namespace AxOWC11
{
    public class IPivotControlEvents_DataChangeEvent { }

    public delegate void IPivotControlEvents_DataChangeEventHandler(object sender, IPivotControlEvents_DataChangeEvent e);

    // Shared part: designer state, the layout XML (simple properties as attributes, parts as child elements) and
    // painting the control's description.
    public class AxOwcControl : UserControl, ISupportInitialize
    {
        private string defaults;

        /// <summary>
        /// Only kept: nothing applies it at EndInit, unlike AxHost, whose OcxState carries the
        /// saved properties into the ActiveX control.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }

        public void EndInit() { }

        protected virtual void WriteParts(XmlWriter w) { }

        protected virtual void ReadParts(XmlElement e) { }

        protected virtual string Describe() { return string.Empty; }

        protected void KeepDefaults() { defaults = SaveLayout(); }

        private IEnumerable<PropertyInfo> SimpleProperties()
        {
            return GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(p => p.CanRead && p.CanWrite && p.Name != "XMLData"
                    && (p.PropertyType.IsEnum || p.PropertyType.IsPrimitive || p.PropertyType == typeof(string)));
        }

        protected string SaveLayout()
        {
            var sb = new StringBuilder();
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, NewLineHandling = NewLineHandling.Entitize };
            using (XmlWriter w = XmlWriter.Create(sb, settings))
            {
                w.WriteStartElement(GetType().Name.Substring(2));
                foreach (PropertyInfo p in SimpleProperties())
                    w.WriteAttributeString(p.Name, Convert.ToString(p.GetValue(this), CultureInfo.InvariantCulture) ?? string.Empty);
                WriteParts(w);
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        // Takes this control's element out of the text (which may hold the other control's layout too, and may be
        // wrapped in an <xml> element as the viewer loads a stored view); none found means the default layout.
        protected void LoadLayout(string xml)
        {
            XmlElement e = Find(xml) ?? Find(defaults);
            foreach (PropertyInfo p in SimpleProperties())
            {
                XmlAttribute a = e.Attributes[p.Name];
                if (a != null)
                    p.SetValue(this, p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, a.Value) : Convert.ChangeType(a.Value, p.PropertyType, CultureInfo.InvariantCulture));
            }
            ReadParts(e);
        }

        private XmlElement Find(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml)) return null;
            string name = GetType().Name.Substring(2);
            var settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };
            using (XmlReader r = XmlReader.Create(new StringReader(xml), settings))
                while (r.Read())
                    if (r.NodeType == XmlNodeType.Element && r.Name == name)
                        return (XmlElement)new XmlDocument().ReadNode(r);
            return null;
        }

        protected static string List(IEnumerable<string> items)
        {
            return items.Any() ? string.Join(", ", items) : "(none)";
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Describe(), Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
        }
    }

    public class AxPivotTable : AxOwcControl, MSDATASRC.DataSource
    {
        private static readonly Regex AxisKeyword = new Regex(@"\bON\s+(COLUMNS|ROWS|0|1)\b", RegexOptions.IgnoreCase);
        private static readonly Regex MemberName = new Regex(@"\[([^\]]+)\]((?:\.&?\[[^\]]+\]|\.\w+)*)");
        private readonly TitleLabel view = new TitleLabel();
        private string commandText = string.Empty;
        private bool changing;

        internal readonly List<string> RowFields = new List<string>();
        internal readonly List<string> ColumnFields = new List<string>();
        internal readonly List<string> DataFields = new List<string>();

        public event IPivotControlEvents_DataChangeEventHandler DataChange;

        public AxPivotTable() { KeepDefaults(); }

        public PivotView ActiveView { get { return view; } }
        /// <summary>
        /// AllowDetails, AutoFit and DataSource are only kept, whereas in OWC they allow showing
        /// detail rows, size the control to the pivot and supply its data.
        /// </summary>
        public bool AllowDetails { get; set; }
        public bool AutoFit { get; set; }
        public object DataSource { get; set; }

        private string connectionString = string.Empty;
        public string ConnectionString { get { return connectionString; } set { Change(() => connectionString = value ?? string.Empty); } }

        private string dataMember = string.Empty;
        public string DataMember { get { return dataMember; } set { Change(() => dataMember = value ?? string.Empty); } }

        // The fields of the query's axes: hierarchies on columns and rows, measures as data fields.
        public string CommandText
        {
            get { return commandText; }
            set { Change(() => { commandText = value ?? string.Empty; ReadQuery(commandText); }); }
        }

        public string XMLData
        {
            get { return SaveLayout(); }
            set { Change(() => LoadLayout(value)); }
        }

        /// <summary>
        /// Returns this control, unlike AxHost.GetOcx, which gives the wrapped ActiveX object.
        /// </summary>
        public object GetOcx() { return this; }

        /// <summary>
        /// OWC also raises DataChange when the user rearranges the pivot. Here it is raised only by
        /// these setters, at most once per outer call, and only when the layout text has changed
        /// afterwards, so setting a value the pivot already holds raises nothing.
        /// </summary>
        private void Change(Action set)
        {
            if (changing) { set(); return; }
            string before = XMLData;
            changing = true;
            try { set(); }
            finally { changing = false; }
            if (XMLData == before) return;
            Invalidate();
            DataChange?.Invoke(this, new IPivotControlEvents_DataChangeEvent());
        }

        /// <summary>
        /// OWC sends CommandText to the OLAP provider, but here only bracketed names are taken. For
        /// SELECT {[Measures].[Sales]} ON COLUMNS, {[Store].[City].Members} ON ROWS FROM [Cube],
        /// the split keeps each axis keyword after the text before it. Sales, the bracket after
        /// [Measures], goes to DataFields, and Store, a hierarchy's first bracket, goes to
        /// RowFields. With no SELECT or no ON clause, all three lists stay empty.
        /// </summary>
        private void ReadQuery(string mdx)
        {
            RowFields.Clear(); ColumnFields.Clear(); DataFields.Clear();
            Match select = Regex.Match(mdx, @"\bSELECT\b(.*?)(\bFROM\b|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            string[] parts = AxisKeyword.Split(select.Groups[1].Value);
            for (int i = 1; i < parts.Length; i += 2)
            {
                List<string> axis = parts[i] == "0" || parts[i].ToUpperInvariant() == "COLUMNS" ? ColumnFields : RowFields;
                foreach (Match m in MemberName.Matches(parts[i - 1]))
                {
                    bool measure = string.Compare(m.Groups[1].Value, "Measures", true) == 0;
                    string name = measure ? Regex.Match(m.Groups[2].Value, @"\[([^\]]+)\]").Groups[1].Value : m.Groups[1].Value;
                    List<string> target = measure ? DataFields : axis;
                    if (name.Length > 0 && !target.Contains(name)) target.Add(name);
                }
            }
        }

        protected override void WriteParts(XmlWriter w)
        {
            w.WriteAttributeString("TitleBar", view.Visible.ToString());
            foreach (var axis in new[] { Tuple.Create("ColumnAxis", ColumnFields), Tuple.Create("RowAxis", RowFields), Tuple.Create("DataAxis", DataFields) })
            {
                w.WriteStartElement(axis.Item1);
                foreach (string field in axis.Item2)
                {
                    w.WriteStartElement("Field");
                    w.WriteAttributeString("Name", field);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        protected override void ReadParts(XmlElement e)
        {
            view.Visible = e.GetAttribute("TitleBar") != "False";
            foreach (var axis in new[] { Tuple.Create("ColumnAxis", ColumnFields), Tuple.Create("RowAxis", RowFields), Tuple.Create("DataAxis", DataFields) })
            {
                axis.Item2.Clear();
                foreach (XmlElement field in e.SelectNodes(axis.Item1 + "/Field")) axis.Item2.Add(field.GetAttribute("Name"));
            }
        }

        protected override string Describe()
        {
            return (view.Visible ? DataMember + "\n\n" : string.Empty) + "Columns: " + List(ColumnFields) + "\nRows: " + List(RowFields) + "\nData: " + List(DataFields);
        }
    }

    public class AxChartSpace : AxOwcControl
    {
        private Chart chart;
        private readonly List<string> layoutSeries = new List<string>();
        private MSDATASRC.DataSource dataSource;

        public AxChartSpace()
        {
            NewChart();
            KeepDefaults();
        }

        public ChCharts Charts { get { return chart; } }
        /// <summary>
        /// Apart from HasChartSpaceTitle and HasChartSpaceLegend, which add lines to the painted
        /// text, these properties are only kept and written to the layout; in OWC they change the
        /// chart's look and what the user may do.
        /// </summary>
        public bool AllowFiltering { get; set; }
        public bool AllowGrouping { get; set; }
        public bool AllowLayoutEvents { get; set; }
        public bool AllowPointRenderEvents { get; set; }
        public bool AllowPropertyToolbox { get; set; }
        public bool AllowRenderEvents { get; set; }
        public bool AllowScreenTipEvents { get; set; }
        public bool AllowUISelection { get; set; }
        public ChartChartLayoutEnum ChartLayout { get; set; }
        public string ConnectionString { get; set; } = string.Empty;
        public bool DisplayFieldButtons { get; set; }
        public bool DisplayFieldList { get; set; }
        public bool DisplayPropertyToolbox { get; set; }
        public bool DisplayScreenTips { get; set; }
        public bool DisplayToolbar { get; set; }
        public bool EnableEvents { get; set; }
        public bool HasChartSpaceLegend { get; set; }
        public bool HasChartSpaceTitle { get; set; }
        public bool HasPassiveAlerts { get; set; }
        public bool HasPlotDetails { get; set; }
        public bool HasRuntimeSelection { get; set; }
        public ChartSelectionMarksEnum HasSelectionMarks { get; set; }
        public bool HasSeriesByRows { get; set; }
        public bool HasUnifiedScales { get; set; }
        public ChartPlotAggregatesEnum PlotAllAggregates { get; set; }
        public double PrintQuality3D { get; set; }

        // Bound to a pivot table, the chart plots its data fields and follows its changes.
        public MSDATASRC.DataSource DataSource
        {
            get { return dataSource; }
            set
            {
                if (dataSource is AxPivotTable old) old.DataChange -= SourceChanged;
                dataSource = value;
                if (dataSource is AxPivotTable pivot) pivot.DataChange += SourceChanged;
                Invalidate();
            }
        }

        public string XMLData
        {
            get { return SaveLayout(); }
            set { LoadLayout(value); Invalidate(); }
        }

        // Back to the default layout; the data binding stays.
        public void Clear() { XMLData = null; }

        // OWC returns the drop zone of that type; the stand-in shows no drop zones.
        public void DropZones(ChartDropZonesEnum Type) { }

        private void SourceChanged(object sender, IPivotControlEvents_DataChangeEvent e) { Invalidate(); }

        private void NewChart()
        {
            chart = new Chart();
            chart.SeriesNames = () => (dataSource as AxPivotTable)?.DataFields ?? (IList<string>)layoutSeries;
        }

        protected override void WriteParts(XmlWriter w)
        {
            w.WriteStartElement("Chart");
            w.WriteAttributeString("Type", chart.Type);
            w.WriteAttributeString("PlotArea", chart.PlotBorder.DashStyle.ToString());
            foreach (Axis axis in chart.AxisList)
            {
                w.WriteStartElement("Axis");
                w.WriteAttributeString("Line", axis.Style.DashStyle.ToString());
                w.WriteAttributeString("Gridlines", axis.Grid.Style.DashStyle.ToString());
                w.WriteEndElement();
            }
            foreach (string name in chart.SeriesNames())
            {
                w.WriteStartElement("Series");
                w.WriteAttributeString("Name", name);
                w.WriteAttributeString("Border", chart.SeriesFor(name).Style.DashStyle.ToString());
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        protected override void ReadParts(XmlElement e)
        {
            NewChart();
            layoutSeries.Clear();
            var c = (XmlElement)e.SelectSingleNode("Chart");
            chart.Type = c.GetAttribute("Type");
            chart.PlotBorder.DashStyle = Style(c.GetAttribute("PlotArea"));
            XmlNodeList axes = c.SelectNodes("Axis");
            for (int i = 0; i < chart.AxisList.Length && i < axes.Count; i++)
            {
                chart.AxisList[i].Style.DashStyle = Style(((XmlElement)axes[i]).GetAttribute("Line"));
                chart.AxisList[i].Grid.Style.DashStyle = Style(((XmlElement)axes[i]).GetAttribute("Gridlines"));
            }
            foreach (XmlElement s in c.SelectNodes("Series"))
            {
                layoutSeries.Add(s.GetAttribute("Name"));
                chart.SeriesFor(s.GetAttribute("Name")).Style.DashStyle = Style(s.GetAttribute("Border"));
            }
        }

        private static ChartLineDashStyleEnum Style(string name)
        {
            return (ChartLineDashStyleEnum)Enum.Parse(typeof(ChartLineDashStyleEnum), name);
        }

        protected override string Describe()
        {
            IList<string> series = chart.SeriesNames();
            string title = HasChartSpaceTitle ? ((dataSource as AxPivotTable)?.DataMember ?? string.Empty) + "\n\n" : string.Empty;
            return title + "Chart: " + chart.Type + "\nSeries: " + List(series) + (HasChartSpaceLegend ? "\nLegend: " + List(series) : string.Empty);
        }
    }
}
