/*
 * Draws a two-column comparison of current and previous-year sales quantities on an ASP.NET Chart.
 * ConfigurarGrafica reads both totals from the first row of the DataTable in ADatos[0], then sets
 * the Y-axis ceiling and the first series' name from ADatos[1]. On the first call it styles the
 * chart fully; on later calls it only refreshes the two data points. The chart must already
 * contain a "ChartArea1" area and at least two series.
 */
using System;
using System.Drawing;
using System.Web.UI.DataVisualization.Charting;
using System.Web.UI.WebControls;
using System.Data;
using MspComun;

namespace PelvoMex
{
    public class TmspGraficaConsVentasPorPeriodo
    {
        public void ConfigurarGrafica(Chart AChart, Object[] ADatos)
        {
            // Any other first element leaves the chart unchanged, and a DataTable with no rows
            // makes Rows[0] throw.
            if (!(ADatos[0] is DataTable))
                return;

            decimal lVentaCantidadActual = TmspOpcion.OpcStrToDecimal((ADatos[0] as DataTable).Rows[0]["VENTA_CANTIDAD_ACTUAL"].ToString()),
                lVentaCantidadAnterior = TmspOpcion.OpcStrToDecimal((ADatos[0] as DataTable).Rows[0]["VENTA_CANTIDAD_ANTERIOR"].ToString());

            decimal lMax = lVentaCantidadActual;
            if (lMax < lVentaCantidadAnterior)
                lMax = lVentaCantidadAnterior;
            // The axis top is 30% above the larger total, truncated. Totals of 1000 and 1500 give
            // Truncate(1.3 × 1500) = 1950, and a larger total of 1234.5 gives 1604.
            AChart.ChartAreas["ChartArea1"].AxisY.Maximum = (double)Math.Truncate(1.3M * lMax);
            AChart.Series[0].Name = ADatos[1].ToString();

            // The "Default" legend is added only in this branch, so its presence marks a chart
            // that is already styled, and later calls skip to refreshing the points.
            if (AChart.Legends.IndexOf("Default") < 0) /* Configuracion del chart la primera vez */
            {
                AChart.Legends.Add(new Legend("Default"));
                AChart.Width = 300;
                AChart.ImageType = ChartImageType.Png;
                AChart.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = false;
                AChart.ChartAreas["ChartArea1"].AxisX.MajorGrid.Enabled = false;
                AChart.ChartAreas["ChartArea1"].AxisY.MajorGrid.Enabled = true;
                AChart.ChartAreas["ChartArea1"].AxisY.MajorGrid.LineColor = Color.LightGray;
                AChart.ChartAreas["ChartArea1"].AxisY.LabelStyle.Font = new Font("Arial", 9, FontStyle.Regular);
                AChart.ChartAreas["ChartArea1"].AxisY.LabelStyle.Format = "#,##0";
                AChart.ChartAreas["ChartArea1"].ShadowColor = Color.Gray;
                AChart.ChartAreas["ChartArea1"].ShadowOffset = 3;
                // Positions are percentages of the chart: the legend takes the top 12%, and the
                // plot area starts at 13% with 87% height.
                AChart.ChartAreas["ChartArea1"].Position = new ElementPosition(0, 13, 100, 87);
                // A blank custom label over position 1, where the single "Total" point falls,
                // keeps the X axis from printing a category name.
                AChart.ChartAreas["ChartArea1"].AxisX.CustomLabels.Add(0.5, 1.5, string.Empty);
                AChart.Legends["Default"].Position = new ElementPosition(0, 0, 100, 12);
                AChart.Legends["Default"].LegendStyle = LegendStyle.Row;

                AChart.Series[0].BackGradientStyle = GradientStyle.LeftRight;
                AChart.Series[0].Color = System.Drawing.ColorTranslator.FromHtml("#58D469");
                AChart.Series[0].BackSecondaryColor = System.Drawing.ColorTranslator.FromHtml("#277131");
                AChart.Series[0].BorderColor = Color.Gray;
                AChart.Series[0].BorderWidth = 1;
                AChart.Series[0].ChartType = SeriesChartType.Column;
                AChart.Series[0].IsValueShownAsLabel = true;
                AChart.Series[0]["LabelStyle"] = "TopLeft";
                AChart.Series[0].Font = new Font("Arial", 9, FontStyle.Regular);
                AChart.Series[0].LabelFormat = "#,#0";
                AChart.Series[0].Points.Clear();
                AChart.Series[0].Points.AddXY("Total", lVentaCantidadActual);

                AChart.Series[1].BackGradientStyle = GradientStyle.LeftRight;
                AChart.Series[1].Color = System.Drawing.ColorTranslator.FromHtml("#418CF0");
                AChart.Series[1].BackSecondaryColor = System.Drawing.ColorTranslator.FromHtml("#0C4CA1");
                AChart.Series[1].BorderColor = Color.Gray;
                AChart.Series[1].BorderWidth = 1;
                AChart.Series[1].ChartType = SeriesChartType.Column;
                AChart.Series[1].IsValueShownAsLabel = true;
                AChart.Series[1]["LabelStyle"] = "TopRight";
                AChart.Series[1].Font = new Font("Arial", 9, FontStyle.Regular);
                AChart.Series[1].LabelFormat = "#,#0";
                AChart.Series[1].Points.Clear();
                AChart.Series[1].Points.AddXY("Total", lVentaCantidadAnterior);
                // The second series' name is set only on first configuration, while the first
                // series is renamed from ADatos[1] on every call.
                AChart.Series[1].Name = "Año anterior";
            }
            else
            {
                // Later calls only replace each series' single point and keep the styling from the
                // first call.
                AChart.Series[0].Points.Clear();
                AChart.Series[0].Points.AddXY("Total", lVentaCantidadActual);
                AChart.Series[1].Points.Clear();
                AChart.Series[1].Points.AddXY("Total", lVentaCantidadAnterior);
            }
            AChart.DataBind(); // Necesario, por si no hay alguna en el grid al mostrar la pagina
        }
    }
}
