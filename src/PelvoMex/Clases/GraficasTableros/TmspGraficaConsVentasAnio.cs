/*
 * Draws a line comparison over every row of a DataTable: a spline of VENTA_CANTIDAD_ACTUAL per
 * NOMBRE_CORTO and, unless ADatos[2] is the text "0", a straight line of VENTA_CANTIDAD_ANTERIOR
 * over the same categories. ADatos[1] and ADatos[2] become the series names shown in a legend
 * strip across the top. The higher peak of the plotted series sets the Y axis maximum with 30
 * percent headroom. The chart must already hold ChartArea1, a series named Series1, and at least
 * two series.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.DataVisualization.Charting;
using MspComun;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PelvoMex
{
    public class TmspGraficaConsVentasAnio 
    {
        /// <summary>
        /// ADatos[0] holds the rows, ADatos[1] the name of the current series, and ADatos[2] either
        /// the name of the comparison series or "0" to drop it.
        /// </summary>
        public void ConfigurarGrafica(Chart AChart, object[] ADatos) 
        {
            // Stops before touching the chart when ADatos[0] is not a DataTable with rows.
            if ((!(ADatos[0] is DataTable) || (ADatos[0] as DataTable).Rows.Count == 0))
            {
                return;
            }
            double lMaxVentasComparacion;
            // A DataTable's IListSource.GetList returns its default view, which both series bind
            // to by column name.
            IList lListaDatos = ((IListSource)ADatos[0]).GetList();

            AChart.Width = 300;
            AChart.ImageType = ChartImageType.Png;
            AChart.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = false;
            AChart.ChartAreas["ChartArea1"].AxisX.MajorGrid.Enabled = true;
            AChart.ChartAreas["ChartArea1"].AxisY.MajorGrid.Enabled = true;
            AChart.ChartAreas["ChartArea1"].AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            AChart.ChartAreas["ChartArea1"].AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            AChart.ChartAreas["ChartArea1"].AxisY.LabelStyle.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
            // Y labels use thousands separators with no decimals; for example, 1234567 shows as
            // 1,234,567.
            AChart.ChartAreas["ChartArea1"].AxisY.LabelStyle.Format = "#,##0";
            AChart.ChartAreas["ChartArea1"].ShadowColor = Color.Gray;
            AChart.ChartAreas["ChartArea1"].ShadowOffset = 3;
            AChart.ChartAreas["ChartArea1"].AxisX.IsLabelAutoFit = true;
            // An interval of 1 labels every category on the X axis instead of letting the chart
            // skip some.
            AChart.ChartAreas["ChartArea1"].AxisX.LabelStyle.Interval = 1;
            // ElementPosition values are percentages of the chart: the plot area starts 13 percent
            // down, below the legend band that takes the top 12 percent.
            AChart.ChartAreas["ChartArea1"].Position = new ElementPosition(0, 13, 100, 88);
            // Area3DStyle
            AChart.ChartAreas["ChartArea1"].Area3DStyle.Perspective = 10;
            AChart.ChartAreas["ChartArea1"].Area3DStyle.Inclination = 0;
            AChart.ChartAreas["ChartArea1"].Area3DStyle.Rotation = 20;
            // legend1
            AChart.Legends.Add(new Legend("Default"));
            AChart.Legends["Default"].Position = new ElementPosition(0, 0, 100, 12);
            AChart.Legends["Default"].LegendStyle = LegendStyle.Row;
            AChart.Legends["Default"].Position = new ElementPosition(0, 0, 100, 12);
            AChart.Legends["Default"].LegendStyle = LegendStyle.Row;
            AChart.Series["Series1"].Color = System.Drawing.ColorTranslator.FromHtml("#277131");
            // series1
            AChart.Series[0].BackGradientStyle = GradientStyle.LeftRight;
            AChart.Series[0].Color = ColorTranslator.FromHtml("#277131");
            AChart.Series[0].BackSecondaryColor = ColorTranslator.FromHtml("#277131");
            AChart.Series[0].BorderColor = Color.Gray;
            AChart.Series[0].BorderWidth = 1;
            AChart.Series[0].ChartType = SeriesChartType.Spline;
            AChart.Series[0].Font = new Font("Arial", 9, FontStyle.Regular);
            AChart.Series[0].LabelFormat = "#,#0";

            // The series is emptied before binding so only rows of this table are plotted.
            AChart.Series[0].Points.Clear();
            AChart.Series[0].Points.DataBindXY(lListaDatos, "NOMBRE_CORTO", lListaDatos, "VENTA_CANTIDAD_ACTUAL");

            // The current series' peak seeds the axis maximum; the comparison series may raise it
            // below.
            lMaxVentasComparacion = AChart.Series[0].Points.FindMaxByValue().YValues[0];
            foreach (DataPoint lPoint in AChart.Series[0].Points)
                {
                    lPoint.MarkerStyle = System.Web.UI.DataVisualization.Charting.MarkerStyle.Circle;
                    lPoint.MarkerSize = 8;
                }

            AChart.Series[0].Name = ADatos[1].ToString();
            // The text "0" in ADatos[2] turns the comparison off; any other value names the second
            // series.
            if (ADatos[2].ToString() != "0") { 
                // series2
                AChart.Series[1].BackGradientStyle = System.Web.UI.DataVisualization.Charting.GradientStyle.LeftRight;
                AChart.Series[1].Color = ColorTranslator.FromHtml("#0C4CA1");
                AChart.Series[1].BackSecondaryColor = ColorTranslator.FromHtml("#0C4CA1");
                AChart.Series[1].BorderColor = Color.Gray;
                AChart.Series[1].BorderWidth = 1;
                AChart.Series[1].ChartType = SeriesChartType.Line;
                AChart.Series[1].Font = new Font("Arial", 9, FontStyle.Regular);
                AChart.Series[1].LabelFormat = "#,#0";

                AChart.Series[1].Points.Clear();
                AChart.Series[1].Points.DataBindXY(lListaDatos, "NOMBRE_CORTO", lListaDatos, "VENTA_CANTIDAD_ANTERIOR");

                // Keeps whichever series peaks higher, so neither line is cut off by the axis cap.
                if (AChart.Series[1].Points.FindMaxByValue().YValues[0] > lMaxVentasComparacion)
                    lMaxVentasComparacion = AChart.Series[1].Points.FindMaxByValue().YValues[0];

                foreach (DataPoint lPoint in AChart.Series[1].Points)
                {
                    lPoint.MarkerStyle = System.Web.UI.DataVisualization.Charting.MarkerStyle.Triangle;
                    lPoint.MarkerSize = 8;
                }

                AChart.Series[1].Name = ADatos[2].ToString();
            }
            else
                AChart.Series.RemoveAt(1);

            // Example: a peak of 12,345 gives 1.3 × 12,345 = 16,048.5, truncated to an axis
            // maximum of 16,048; a negative peak pins the maximum at 0.
            if (lMaxVentasComparacion >= 0)
                AChart.ChartAreas["ChartArea1"].AxisY.Maximum = Math.Truncate(1.3 * lMaxVentasComparacion);
            else
                AChart.ChartAreas["ChartArea1"].AxisY.Maximum = 0;
            AChart.DataBind();
        }
    }
}
