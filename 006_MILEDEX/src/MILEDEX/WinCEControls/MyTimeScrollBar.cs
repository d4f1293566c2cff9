using System;
using System.Collections;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// Scroll bar that moves the time window of the trend graphs it is given (AddGraph). The
	/// value counts from the graphs' StartDateTime; the window ends LargeChange after Value. After
	/// the user scrolls, automatic scrolling waits DelayBeforeAutomaticScroll seconds (OkToScroll).
	/// </summary>
	public class MyTimeScrollBar : HScrollBar
	{
		public ArrayList ListOfCEGraphics = new ArrayList();
		public DateTime lastValueChangeTime = DateTime.MinValue;
		public int DelayBeforeAutomaticScroll { get; set; }
		public bool Silent { get; set; } = true;
		public Label LabelXStart { get; set; }
		public Label LabelXNow { get; set; }
		public Label LabelXEnd { get; set; }

		public event OnTimeScrollDelegate OnTimeScroll;

		public void AddGraph(CEGraphics graph)
		{
			ListOfCEGraphics.Add(graph);
			graph.theTimeScrollBar = this;
		}

		public XAxis xAxis
		{
			get { return ListOfCEGraphics.Count > 0 ? ((CEGraphics)ListOfCEGraphics[0]).xAxis : null; }
		}

		/// <summary>
		/// A value past the last window (such as Maximum + 1) scrolls to the last window.
		/// </summary>
		public new int Value
		{
			get { return base.Value; }
			set { base.Value = Math.Max(Minimum, Math.Min(value, Maximum - LargeChange + 1)); }
		}

		public bool OkToScroll()
		{
			return DateTime.Now.Subtract(lastValueChangeTime).TotalSeconds >= DelayBeforeAutomaticScroll;
		}

		/// <summary>
		/// Scrolls so that the window ends at aTime.
		/// </summary>
		public void TimeScroll(DateTime aTime)
		{
			if (ListOfCEGraphics.Count == 0)
			{
				return;
			}
			CEGraphics graph = (CEGraphics)ListOfCEGraphics[0];
			double range = (graph.EndDateTime - graph.StartDateTime).Ticks;
			double proportion = (aTime - graph.StartDateTime).Ticks / range;
			Value = (int)Math.Round(proportion * (Maximum + 1)) - LargeChange;
			ValueChangedFixup();
		}

		/// <summary>
		/// Moves the graphs' windows to the current value.
		/// </summary>
		public void ValueChangedFixup()
		{
			double proportion = (double)(Value + LargeChange) / (Maximum + 1);
			foreach (CEGraphics graph in ListOfCEGraphics)
			{
				graph.SetXInterval(proportion);
				graph.InvalidateXYSeries();
				graph.xAxis.Invalidate();
			}
			XAxis axis = xAxis;
			if (axis != null)
			{
				if (LabelXStart != null) LabelXStart.Text = axis.BeginValue.ToString("g");
				if (LabelXNow != null) LabelXNow.Text = DateTime.Now.ToString("t");
				if (LabelXEnd != null) LabelXEnd.Text = axis.EndValue.ToString("g");
			}
			OnTimeScroll?.Invoke();
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			lastValueChangeTime = DateTime.Now;
			if (!Silent)
			{
				Sound.PlayClick();
			}
			base.OnScroll(se);
		}

		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			ValueChangedFixup();
		}
	}
}
