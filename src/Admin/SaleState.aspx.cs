/*
 * Shows sales statistics for the last 30 days or by hour of the day, drawn on a chart that
 * combines bars and a spline line. Page_Load resets the StartTime–EndTime window and rebuilds the
 * chart on every request for the mode chosen in rblMode. It fills today's labels only on the first
 * load. Each Init method styles its named bar series and adds one point per slot to both that
 * series and a new spline series. The day-based methods use up the window by moving StartTime
 * forward, so the reset in Page_Load must come before them. The SetAxisInterval overloads apply
 * one interval to labels, tick marks and grid lines together.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;
using Dundas.Charting;
using Dundas.Charting.WebControl;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// SaleState 的摘要说明。
	/// </summary>
	public class SaleState : System.Web.UI.Page
	{


		protected System.Web.UI.WebControls.Label lblOrderCount;
		protected System.Web.UI.WebControls.Label lblSellTotal;
		protected System.Web.UI.WebControls.RadioButtonList rblMode;
		protected Dundas.Charting.WebControl.Chart Chart1;

		//开始时间
		private DateTime StartTime;	
		//结束时间
		private DateTime EndTime;
		private void Page_Load(object sender, EventArgs e)
		{
			// Reset on every request because the day loops move StartTime forward until it passes
			// EndTime.
			StartTime  = System.DateTime.Now.AddDays(-30);
			EndTime = System.DateTime.Now;
			if(!IsPostBack)
				SetTodayStat();

			//不显示图列
			Chart1.Legend.Enabled =false;
			// When no mode is selected, SelectedIndex is -1 and no case matches, so no data is
			// added to the chart.
			switch(rblMode.SelectedIndex)
			{
				case 0:InitOrderAnalysis();break;
					
				case 1:InitSellAnalysis();break;
				case 2:InitTimeAnalysis();break;
			}
		}
		//统计今天的数据
		private void SetTodayStat()
		{
			OrderDB orderDB = new OrderDB();
			// The argument 0 is the same day offset the chart loops pass, where 0 is their last
			// point, at EndTime.
			lblOrderCount.Text="<b>" + orderDB.GetOrderCount(0) + "</b>";
			// The format "{0:c}" renders the total as currency in the current culture.
			lblSellTotal.Text="<b>" + string.Format("{0:c}",orderDB.GetSellTotal(0)) + "</b>";
		}
		//时段访问量分析
		private void  InitTimeAnalysis()
		{

			decimal Count;
			OrderDB orderDB = new OrderDB();
			//设置图的Ｘ轴顯示的值為　小时
			Chart1.ChartAreas["Default"].AxisX.LabelStyle.Format = "HH";
			//设置柱状图颜色
			Chart1.Series["TimeAnalysis"].Color = System.Drawing.Color.DarkCyan;
			//设置Ｘ轴在每个小时显示一次
			SetAxisInterval2(Chart1.ChartAreas["Default"].AxisX, 1, DateTimeIntervalType.Hours); 

			//  图　横線顯示的是　日期
			Chart1.ChartAreas["Default"].AxisX.LabelStyle.FontAngle = 24;
			// 图的y轴值　是　直接显示　。。　
			Chart1.Series["TimeAnalysis"].ShowLabelAsValue = true;
			//设置曲线图参数
			Series splineSeries =new Series("Spline") ;
			// The spline repeats the bar values so the trend is drawn as a line over the bars.
			splineSeries.ChartType = "Spline";
			splineSeries.BorderWidth=2;
			splineSeries.ShadowOffset = 2;
			// Alpha 150 makes the line partly transparent so the bars stay visible beneath it.
			splineSeries.Color = System.Drawing.Color.FromArgb(150,72, 255, 163);

			// There are 24 points, labelled "0:00" through "23:00", and each hour's total comes
			// from GetTimeSellTotal.
			for(int i=0;i<24;i++)
			{
				Count=orderDB.GetTimeSellTotal(i);
				//给柱状图添加值
				Chart1.Series["TimeAnalysis"].Points.AddXY(i+":00", Count);
				//给曲线图添加值
				splineSeries.Points.AddXY(i+":00", Count);
			}
			//添加曲线图
			Chart1.Series.Add(splineSeries);
		}
		//历史订单量分析
		private void  InitOrderAnalysis()
		{

			int Count;
			OrderDB orderDB = new OrderDB();
			//设置图的Ｘ轴顯示的值為　月份
			Chart1.ChartAreas["Default"].AxisX.LabelStyle.Format = "M";
			//设置柱状图颜色
			Chart1.Series["OrderAnalysis"].Color = System.Drawing.Color.DarkCyan;

			//设置Ｘ轴在每一天显示一次
			SetAxisInterval(Chart1.ChartAreas["Default"].AxisX, 1, DateTimeIntervalType.Days); 

			//  图　横線顯示的是　日期
			Chart1.ChartAreas["Default"].AxisX.LabelStyle.FontAngle = 30;
			// 图的y轴值　是　直接显示　。。　
			Chart1.Series["OrderAnalysis"].ShowLabelAsValue = true;
			//设置曲线图参数
			Series splineSeries =new Series("Spline") ;
			splineSeries.ChartType = "Spline";
			splineSeries.BorderWidth=3;
			splineSeries.ShadowOffset = 2;
			splineSeries.Color = System.Drawing.Color.FromArgb(150,72, 255, 163);

			// Runs until StartTime passes EndTime, so 31 points; d counts down from 30 to 0 and
			// is passed as the day offset for the count.
			while((EndTime-StartTime).TotalDays >= 0)
			{
				//计算出这段时间的天数
				int d = (EndTime-StartTime).Days;
				//取得订单統計
				Count=orderDB.GetOrderCount(d);
				//给柱状图添加值
				Chart1.Series["OrderAnalysis"].Points.AddXY(EndTime.AddDays(-d),Count);
				//给曲线图添加值
				splineSeries.Points.AddXY(EndTime.AddDays(-d),Count);
				//，日期向后移一天
                StartTime = StartTime.AddDays(1);
			}
			//添加曲线图
			Chart1.Series.Add(splineSeries);
		}
		//销售分析
		private void  InitSellAnalysis()
		{

			decimal Count;
            OrderDB orderDB = new OrderDB();
			//设置图的Ｘ轴顯示的值為　月份
			Chart1.ChartAreas["Default"].AxisX.LabelStyle.Format = "M";
			//设置柱状图颜色
			Chart1.Series["SellAnalysis"].Color = System.Drawing.Color.DarkCyan;

			//设置Ｘ轴在每一天显示一次
			SetAxisInterval(Chart1.ChartAreas["Default"].AxisX, 1, DateTimeIntervalType.Days); 

			//  图　横線顯示的是　日期
			Chart1.ChartAreas["Default"].AxisX.LabelStyle.FontAngle = 30;
			// 图的y轴值　是　直接显示　。。　
			Chart1.Series["SellAnalysis"].ShowLabelAsValue = true;
			//设置曲线图参数
			Series splineSeries =new Series("Spline") ;
			splineSeries.ChartType = "Spline";
			splineSeries.BorderWidth=3;
			splineSeries.ShadowOffset = 2;
			splineSeries.Color = System.Drawing.Color.FromArgb(150,72, 255, 163);

			// This uses the same 31-step countdown as the order loop, with GetSellTotal as the
			// value for each day offset.
			while((EndTime-StartTime).TotalDays >= 0)
			{
				//计算出这段时间的天数
				int d= (EndTime-StartTime).Days;
				//取得当天的销售额
				Count=orderDB.GetSellTotal(d);
				//给柱状图添加值
				Chart1.Series["SellAnalysis"].Points.AddXY(EndTime.AddDays(-d),Count);
				//给曲线图添加值
				splineSeries.Points.AddXY(EndTime.AddDays(-d),Count);
				//，日期向后移一天
                StartTime = StartTime.AddDays(1);
			}
			//添加曲线图
			Chart1.Series.Add(splineSeries);
		}


		//设置Ｘ轴每次間距　+　间隔单位（天，月，年）
		public void SetAxisInterval(Axis axis,double interval,DateTimeIntervalType intervalType ) 
		{ 
			// The offset type is Auto here, while SetAxisInterval2 uses Hours; that is the only
			// difference between the two.
			SetAxisInterval(axis,interval,intervalType,0,DateTimeIntervalType.Auto); 
		} 

		//设置Ｘ轴每次間距　+　间隔单位（天，月，年）
		public void SetAxisInterval2(Axis axis,double interval,DateTimeIntervalType intervalType ) 
		{ 
			SetAxisInterval(axis,interval,intervalType,0,DateTimeIntervalType.Hours); 
		} 


		/// <summary>
		/// All three axis parts get identical interval settings so labels, tick marks and grid
		/// lines stay aligned.
		/// </summary>
		public void SetAxisInterval(Axis axis,
			double interval,DateTimeIntervalType intervalType 
			,double intervalOffset 
			,DateTimeIntervalType intervalOffsetType ) 
		{ 
			//设置标签参数
			axis.LabelStyle.Interval = interval;
			axis.LabelStyle.IntervalType = intervalType;
			axis.LabelStyle.IntervalOffset = intervalOffset; 
			axis.LabelStyle.IntervalOffsetType = intervalOffsetType ; 

			//设置分割线参数
			axis.MajorTickMark.Interval = interval;
			axis.MajorTickMark.IntervalType = intervalType;
			axis.MajorTickMark.IntervalOffset = intervalOffset; 
			axis.MajorTickMark.IntervalOffsetType = intervalOffsetType ;

			//设置网线参数
			axis.MajorGrid.Interval = interval;
			axis.MajorGrid.IntervalType = intervalType;
			axis.MajorGrid.IntervalOffset = intervalOffset; 
			axis.MajorGrid.IntervalOffsetType = intervalOffsetType ;


		} 


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
