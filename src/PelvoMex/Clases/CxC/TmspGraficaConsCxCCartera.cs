/*
 * Builds three 3D pie charts from the first row of a DataTable passed in ADatos[0]. The first is a
 * two-slice split of SALDO_VENCIDO against SALDO_X_VENCER. The second shows three overdue periods
 * plus the whole not-yet-due amount, and the third is its mirror: three not-yet-due periods plus
 * the whole overdue amount. Each method styles a chart that must already hold ChartArea1 and
 * Series1, adds a legend, converts cell text with TmspOpcion.OpcStrToDecimal, binds names and
 * totals to Series1 by position, then colours the slices by index.
 */
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.DataVisualization.Charting;
using MspComun;

namespace PelvoMex
{
    /// <summary>
    /// Keeps no fields; each method reads only its arguments and writes only to the chart it
    /// receives.
    /// </summary>
    public class TmspGraficaConsCxCCartera
    {
        /// <summary>
        /// Shows SALDO_VENCIDO against SALDO_X_VENCER as two slices named Vencido and Por vencer;
        /// only ADatos[0] is read.
        /// </summary>
        public void ConfigurarGraficaTotales(Chart AChart, object[] ADatos)
        {
            // Returns with the chart untouched when ADatos[0] is null, is not a DataTable, or has
            // no rows, so the later Rows[0] reads always find a row.
            if ((!(ADatos[0] is DataTable) || (ADatos[0] as DataTable).Rows.Count == 0))
            {
                return;
            }
            AChart.ImageType = ChartImageType.Png;
            AChart.Width = 300;
            // A legend named Default is added on every call rather than looked up, so the chart is
            // expected to arrive without one; it sits above ChartArea1 as a table, outside the
            // plot area.
            AChart.Legends.Add(new Legend("Default"));
            AChart.Legends["Default"].DockedToChartArea = "ChartArea1";
            AChart.Legends["Default"].Docking = Docking.Top;
            AChart.Legends["Default"].LegendStyle = LegendStyle.Table;
            // Alpha 0 makes the legend background fully transparent.
            AChart.Legends["Default"].BackColor = Color.FromArgb(0, System.Drawing.Color.White);
            AChart.Legends["Default"].IsDockedInsideChartArea = false;
            AChart.Legends["Default"].Enabled = true;
            // Turns ChartArea1 to 3D and tilts it 60 degrees, which gives the pie its depth.
            AChart.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
            AChart.ChartAreas["ChartArea1"].Area3DStyle.Inclination = 60;
            DataTable lTabla = ADatos[0] as DataTable;
            List<string> lNombres = new List<string>();
            List<decimal> lTotales = new List<decimal>();
            lNombres.Add("Vencido");
            lNombres.Add("Por vencer");
            // Only the first row is read; any further rows are ignored.
            lTotales.Add(TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_VENCIDO"].ToString()));
            lTotales.Add(TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_X_VENCER"].ToString()));
            // Only the series at index 1 is removed, so a chart built with three or more series
            // keeps the others.
            if (AChart.Series.Count > 1)
                AChart.Series.RemoveAt(1);
            AChart.Series["Series1"].ChartType = SeriesChartType.Pie;
            // Names and totals bind pairwise in list order, so Points[0] is Vencido and Points[1]
            // is Por vencer; the colour lines below depend on that order.
            AChart.Series["Series1"].Points.DataBindXY(lNombres, lTotales);
            // Slice labels are switched off, so names appear only in the legend.
            AChart.Series["Series1"]["PieLabelStyle"] = "Disabled";
            AChart.Series["Series1"]["PieDrawingStyle"] = "SoftEdge";
            // #AD0000 marks the overdue slice and #447F00 the not-yet-due slice; the other two
            // methods give their overall Vencido or Por vencer slice the same colour.
            AChart.Series["Series1"].Points[0].Color = System.Drawing.ColorTranslator.FromHtml("#AD0000");
            AChart.Series["Series1"].Points[1].Color = System.Drawing.ColorTranslator.FromHtml("#447F00");
            // Only this method ends with Chart.DataBind(); the other two stop after colouring.
            AChart.DataBind();
        }


        /// <summary>
        /// Splits the overdue balance into three periods named by ADatos[1], ADatos[2] and
        /// ADatos[3], and shows everything not yet due as one fourth slice.
        /// </summary>
        public void ConfigurarGraficaVencido(Chart AChart, object[] ADatos)
        {
            if ((!(ADatos[0] is DataTable) || (ADatos[0] as DataTable).Rows.Count == 0))
            {
                return;
            }
            AChart.ImageType = ChartImageType.Png;
            AChart.Width = 300;
            AChart.Legends.Add(new Legend("Default"));
            AChart.Legends["Default"].DockedToChartArea = "ChartArea1";
            AChart.Legends["Default"].Docking = Docking.Top;
            AChart.Legends["Default"].LegendStyle = LegendStyle.Table;
            AChart.Legends["Default"].BackColor = Color.FromArgb(0, System.Drawing.Color.White);
            AChart.Legends["Default"].IsDockedInsideChartArea = false;
            AChart.Legends["Default"].Enabled = true;
            AChart.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
            AChart.ChartAreas["ChartArea1"].Area3DStyle.Inclination = 60;
            List<string> lNombres = new List<string>();
            List<decimal> lTotales = new List<decimal>();
            // ToString is called on each label element, so ADatos needs at least four elements
            // with non-null entries at 1 to 3.
            lNombres.Add(ADatos[1].ToString());
            lNombres.Add(ADatos[2].ToString());
            lNombres.Add(ADatos[3].ToString());
            lNombres.Add("Por vencer");
            DataTable lTabla = ADatos[0] as DataTable;
            // Example: SALDO_X_VENCER_PER1..3 of 10, 20 and 30 give lPorVencer = 60, so with
            // overdue periods of 100, 50 and 25 the slices are 100, 50, 25 and 60.
            decimal lPorVencer = TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_X_VENCER_PER1"].ToString()) +
                TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_X_VENCER_PER2"].ToString()) +
                TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_X_VENCER_PER3"].ToString());
            lTotales.Add(TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_VENCIDO_PER1"].ToString()));
            lTotales.Add(TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_VENCIDO_PER2"].ToString()));
            lTotales.Add(TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_VENCIDO_PER3"].ToString()));
            lTotales.Add(lPorVencer);
            if (AChart.Series.Count > 1)
                AChart.Series.RemoveAt(1);
            AChart.Series["Series1"].ChartType = SeriesChartType.Pie;
            AChart.Series["Series1"].Points.DataBindXY(lNombres, lTotales);
            AChart.Series["Series1"]["PieLabelStyle"] = "Disabled";
            AChart.Series["Series1"]["PieDrawingStyle"] = "SoftEdge";
            // Colours follow bind order: the three period slices first, then the summed Por vencer
            // slice at index 3 in #447F00.
            AChart.Series["Series1"].Points[0].Color = System.Drawing.ColorTranslator.FromHtml("#E6E618");
            AChart.Series["Series1"].Points[1].Color = System.Drawing.ColorTranslator.FromHtml("#E69B18");
            AChart.Series["Series1"].Points[2].Color = System.Drawing.ColorTranslator.FromHtml("#AD0000");
            AChart.Series["Series1"].Points[3].Color = System.Drawing.ColorTranslator.FromHtml("#447F00");
        }


        /// <summary>
        /// Mirror of ConfigurarGraficaVencido: the three not-yet-due periods get their own slices,
        /// labelled by ADatos[1] to ADatos[3], and all overdue periods are summed into a single
        /// Vencido slice.
        /// </summary>
        public void ConfigurarGraficaPorVencer(Chart AChart, object[] ADatos)
        {
            if ((!(ADatos[0] is DataTable) || (ADatos[0] as DataTable).Rows.Count == 0))
            {
                return;
            }
            AChart.ImageType = ChartImageType.Png;
            AChart.Width = 300;
            AChart.Legends.Add(new Legend("Default"));
            AChart.Legends["Default"].DockedToChartArea = "ChartArea1";
            AChart.Legends["Default"].Docking = Docking.Top;
            AChart.Legends["Default"].LegendStyle = LegendStyle.Table;
            AChart.Legends["Default"].BackColor = Color.FromArgb(0, System.Drawing.Color.White);
            AChart.Legends["Default"].IsDockedInsideChartArea = false;
            AChart.Legends["Default"].Enabled = true;
            AChart.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
            AChart.ChartAreas["ChartArea1"].Area3DStyle.Inclination = 60;
            List<string> lNombres = new List<string>();
            List<decimal> lTotales = new List<decimal>();
            lNombres.Add(ADatos[1].ToString());
            lNombres.Add(ADatos[2].ToString());
            lNombres.Add(ADatos[3].ToString());
            lNombres.Add("Vencido");
            DataTable lTabla = ADatos[0] as DataTable;
            // Example: SALDO_VENCIDO_PER1..3 of 5, 0 and 15 give lVencido = 20, which becomes the
            // fourth value after the three SALDO_X_VENCER periods.
            decimal lVencido = TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_VENCIDO_PER1"].ToString()) +
                TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_VENCIDO_PER2"].ToString()) +
                TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_VENCIDO_PER3"].ToString());
            lTotales.Add(TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_X_VENCER_PER1"].ToString()));
            lTotales.Add(TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_X_VENCER_PER2"].ToString()));
            lTotales.Add(TmspOpcion.OpcStrToDecimal(lTabla.Rows[0]["SALDO_X_VENCER_PER3"].ToString()));
            lTotales.Add(lVencido);
            if (AChart.Series.Count > 1)
                AChart.Series.RemoveAt(1);
            AChart.Series["Series1"].ChartType = SeriesChartType.Pie;
            AChart.Series["Series1"].Points.DataBindXY(lNombres, lTotales);
            AChart.Series["Series1"]["PieLabelStyle"] = "Disabled";
            AChart.Series["Series1"]["PieDrawingStyle"] = "SoftEdge";
            // Index 3 is the summed Vencido slice and keeps #AD0000, matching the overdue colour
            // of the totals chart.
            AChart.Series["Series1"].Points[0].Color = System.Drawing.ColorTranslator.FromHtml("#124DF8");
            AChart.Series["Series1"].Points[1].Color = System.Drawing.ColorTranslator.FromHtml("#760876");
            AChart.Series["Series1"].Points[2].Color = System.Drawing.ColorTranslator.FromHtml("#447F00");
            AChart.Series["Series1"].Points[3].Color = System.Drawing.ColorTranslator.FromHtml("#AD0000");
        }

    }
}
