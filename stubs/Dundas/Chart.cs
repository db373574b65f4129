// Stand-in for Dundas.Charting.WebControl (Dundas Chart for ASP.NET, DundasWebChart.dll, not served
// by any package here): a plain stand-in for the chart renderer. The chart keeps its chart areas and
// series (declared in markup, or added in code) and shows each series' points as a small table
// instead of drawing them; the look settings (axes, colours, chart type) are kept and not drawn.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Dundas.Charting.WebControl
{
	public enum DateTimeIntervalType { Auto, Number, Years, Months, Weeks, Days, Hours, Minutes, Seconds, Milliseconds, NotSet }

	[ParseChildren(true), PersistChildren(false)]
	public class Chart : System.Web.UI.WebControls.WebControl
	{
		private Legend legend = new Legend();
		private SeriesCollection series = new SeriesCollection();
		private ChartAreaCollection chartAreas = new ChartAreaCollection();

		public Legend Legend { get { return legend; } }

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public SeriesCollection Series { get { return series; } }

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ChartAreaCollection ChartAreas { get { return chartAreas; } }

		/// <summary>One table: each series that has points, then its points (x, y) one a row.</summary>
		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<table id=\"" + ClientID + "\" border=\"1\">");
			foreach (Series s in series)
			{
				if (s.Points.Count == 0) continue;
				writer.Write("<tr><th colspan=\"2\">" + HttpUtility.HtmlEncode(s.Name) + "</th></tr>");
				foreach (DataPoint point in s.Points)
					writer.Write("<tr><td>" + HttpUtility.HtmlEncode(Text(point.XValue)) + "</td><td>"
						+ HttpUtility.HtmlEncode(point.YValues.Length > 0 ? Text(point.YValues[0]) : "") + "</td></tr>");
			}
			writer.Write("</table>");
		}

		private static string Text(object value)
		{
			if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd");
			return Convert.ToString(value);
		}
	}

	public class Legend
	{
		private bool enabled = true;
		public bool Enabled { get { return enabled; } set { enabled = value; } }
	}

	public class ChartAreaCollection : CollectionBase
	{
		public ChartArea this[string name]
		{
			get
			{
				foreach (ChartArea area in List)
					if (area.Name == name) return area;
				throw new ArgumentException("The chart has no chart area named '" + name + "'.");
			}
		}

		public int Add(ChartArea area)
		{
			return List.Add(area);
		}
	}

	public class ChartArea
	{
		private string name = "";
		private Axis axisX = new Axis(), axisX2 = new Axis();
		public string Name { get { return name; } set { name = value; } }
		public Axis AxisX { get { return axisX; } }
		public Axis AxisX2 { get { return axisX2; } }
	}

	public class Axis
	{
		private LabelStyle labelStyle = new LabelStyle();
		private TickMark majorTickMark = new TickMark();
		private Grid majorGrid = new Grid();
		public LabelStyle LabelStyle { get { return labelStyle; } }
		public TickMark MajorTickMark { get { return majorTickMark; } }
		public Grid MajorGrid { get { return majorGrid; } }
	}

	/// <summary>The interval settings that labels, tick marks and grid lines share.</summary>
	public class AxisInterval
	{
		private double interval, intervalOffset;
		private DateTimeIntervalType intervalType = DateTimeIntervalType.Auto, intervalOffsetType = DateTimeIntervalType.Auto;
		public double Interval { get { return interval; } set { interval = value; } }
		public DateTimeIntervalType IntervalType { get { return intervalType; } set { intervalType = value; } }
		public double IntervalOffset { get { return intervalOffset; } set { intervalOffset = value; } }
		public DateTimeIntervalType IntervalOffsetType { get { return intervalOffsetType; } set { intervalOffsetType = value; } }
	}

	public class LabelStyle : AxisInterval
	{
		private string format = "";
		private int fontAngle;
		public string Format { get { return format; } set { format = value; } }
		public int FontAngle { get { return fontAngle; } set { fontAngle = value; } }
	}

	public class TickMark : AxisInterval { }

	public class Grid : AxisInterval { }

	public class SeriesCollection : CollectionBase
	{
		public Series this[string name]
		{
			get
			{
				foreach (Series s in List)
					if (s.Name == name) return s;
				throw new ArgumentException("The chart has no series named '" + name + "'.");
			}
		}

		public int Add(Series item)
		{
			return List.Add(item);
		}
	}

	public class Series
	{
		private string name = "", chartType = "Column";
		private int borderWidth = 1, shadowOffset;
		private Color color = Color.Empty;
		private bool showLabelAsValue;
		private DataPointCollection points = new DataPointCollection();

		public Series() { }

		public Series(string name)
		{
			this.name = name;
		}

		public string Name { get { return name; } set { name = value; } }
		public string ChartType { get { return chartType; } set { chartType = value; } }
		public int BorderWidth { get { return borderWidth; } set { borderWidth = value; } }
		public int ShadowOffset { get { return shadowOffset; } set { shadowOffset = value; } }
		public Color Color { get { return color; } set { color = value; } }
		public bool ShowLabelAsValue { get { return showLabelAsValue; } set { showLabelAsValue = value; } }
		public DataPointCollection Points { get { return points; } }
	}

	public class DataPoint
	{
		public object XValue;
		public object[] YValues;
	}

	public class DataPointCollection : CollectionBase
	{
		public int AddXY(object xValue, params object[] yValue)
		{
			DataPoint point = new DataPoint();
			point.XValue = xValue;
			point.YValues = yValue;
			return List.Add(point);
		}
	}
}
