/*
 * Plots monthly inventory value from a DataTable as a spline, optionally with a line for the
 * previous period. The Y axis cap is set 30% above the highest point of either series. ADatos
 * holds the table in slot 0 and the current series name in slot 1. Slot 2 holds the previous
 * series name, or "0" to remove that series. The chart must already contain ChartArea1 and two
 * series, the first named Series1. Points are bound before the axis cap is computed, because the
 * cap depends on them, and DataBind comes last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web.UI.DataVisualization.Charting;
using System.Web.UI.WebControls;
using MspComun;

namespace PelvoMex
{
    //CLASE QUE CONFIGURA LAS PROPIEDADES DE LA GRAFICA DE LINEA PARA VALOR DE INVENTARIO POR AÑO
    public class TmspGraficaConsInvValorAnio
    {
        //funciones
        //procedimientos
        public void ConfigurarGrafica(Chart AChart, object[] ADatos)
        {
            // Returns early on a missing or empty table. FindMaxByValue below needs at least one
            // point to exist.
            if (!(ADatos[0] is DataTable) || (ADatos[0] as DataTable).Rows.Count == 0) return;

            // GetList exposes the table rows as a list that DataBindXY reads by column name.
            IList LDatos = (ADatos[0] as IListSource).GetList();
            AChart.Width = Unit.Pixel(300);

            AChart.ImageType = ChartImageType.Png;

            AChart.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = false;
            AChart.ChartAreas["ChartArea1"].AxisX.MajorGrid.Enabled = true;
            AChart.ChartAreas["ChartArea1"].AxisY.MajorGrid.Enabled = true;
            AChart.ChartAreas["ChartArea1"].AxisX.MajorGrid.LineColor = Color.LightGray;
            AChart.ChartAreas["ChartArea1"].AxisY.MajorGrid.LineColor = Color.LightGray;
            AChart.ChartAreas["ChartArea1"].AxisY.LabelStyle.Font = new Font("Arial", 9f, FontStyle.Regular);
            AChart.ChartAreas["ChartArea1"].AxisY.LabelStyle.Format = "#,##0";
            AChart.ChartAreas["ChartArea1"].ShadowColor = Color.Gray;
            AChart.ChartAreas["ChartArea1"].ShadowOffset = 3;
            AChart.ChartAreas["ChartArea1"].AxisX.IsLabelAutoFit = true;
            AChart.ChartAreas["ChartArea1"].AxisX.LabelStyle.Interval = 1;
            // Percent-based layout: the plot area begins 13% down, below the legend band that
            // occupies the top 12%.
            AChart.ChartAreas["ChartArea1"].Position = new ElementPosition(0, 13, 100, 88);
            // These 3D values matter only if Enable3D is turned on, and it is off here.
            AChart.ChartAreas["ChartArea1"].Area3DStyle.Perspective = 10;
            AChart.ChartAreas["ChartArea1"].Area3DStyle.Inclination = 0;
            AChart.ChartAreas["ChartArea1"].Area3DStyle.Rotation = 20;
            AChart.Legends.Add(new Legend("Default"));
            AChart.Legends["Default"].Position = new ElementPosition(0, 0, 100, 12);
            AChart.Legends["Default"].LegendStyle = LegendStyle.Row;

            AChart.Legends["Default"].Position = new ElementPosition(0, 0, 100, 12);
            AChart.Legends["Default"].LegendStyle = LegendStyle.Row;

            AChart.Series["Series1"].Color = System.Drawing.ColorTranslator.FromHtml("#277131");
            AChart.Series[0].BackGradientStyle = GradientStyle.LeftRight;
            AChart.Series[0].Color = System.Drawing.ColorTranslator.FromHtml("#277131");
            AChart.Series[0].BackSecondaryColor = System.Drawing.ColorTranslator.FromHtml("#277131");
            AChart.Series[0].BorderColor = Color.Gray;
            AChart.Series[0].BorderWidth = 1;
            AChart.Series[0].ChartType = SeriesChartType.Spline;
            AChart.Series[0].Font = new Font("Arial", 9f, FontStyle.Regular);
            AChart.Series[0].LabelFormat = "#,#0";
            AChart.Series[0].Points.Clear();
            // Makes one point per row, with X from MES_CORTO and Y from VALOR_ACTUAL.
            AChart.Series[0].Points.DataBindXY(LDatos, "MES_CORTO", LDatos, "VALOR_ACTUAL");

            // Takes the highest current value as the starting maximum for the axis cap.
            Double LMaximo = AChart.Series[0].Points.FindMaxByValue().YValues[0];

            foreach (DataPoint LTmpDato in AChart.Series[0].Points)
            {
                LTmpDato.MarkerStyle = MarkerStyle.Circle;
                LTmpDato.MarkerSize = 8;
            }
            // Slot 1 supplies the legend text for the current series.
            AChart.Series[0].Name = ADatos[1].ToString();

            // Compared as a string, so an integer 0 or the text "0" both remove the second series.
            // Any other value becomes its legend name.
            if (ADatos[2].ToString() != "0")
            {
                AChart.Series[1].BackGradientStyle = GradientStyle.LeftRight;
                AChart.Series[1].Color = System.Drawing.ColorTranslator.FromHtml("#0C4CA1");
                AChart.Series[1].BackSecondaryColor = System.Drawing.ColorTranslator.FromHtml("#0C4CA1");
                AChart.Series[1].BorderColor = Color.Gray;
                AChart.Series[1].BorderWidth = 1;
                AChart.Series[1].ChartType = SeriesChartType.Line;
                AChart.Series[1].Font = new Font("Arial", 9f, FontStyle.Regular);
                AChart.Series[1].LabelFormat = "#,#0";
                AChart.Series[1].Points.Clear();
                // The comparison series shares the MES_CORTO X values and reads VALOR_ANTERIOR.
                AChart.Series[1].Points.DataBindXY(LDatos, "MES_CORTO", LDatos, "VALOR_ANTERIOR");

                // Keeps the larger of the two series' peaks, so both lines fit below the axis cap.
                if (AChart.Series[1].Points.FindMaxByValue().YValues[0] > LMaximo) LMaximo = AChart.Series[1].Points.FindMaxByValue().YValues[0];
                foreach (DataPoint LTmpDato in AChart.Series[1].Points)
                {
                    LTmpDato.MarkerStyle = MarkerStyle.Triangle;
                    LTmpDato.MarkerSize = 8;
                }
                AChart.Series[1].Name = ADatos[2].ToString();
            }
            else
            {
                // Removes the second series from both the plot and the legend.
                AChart.Series.RemoveAt(1);
            }

            // Example: a peak of 2500 gives Truncate(3250) = 3250, and a peak of 7.7 gives
            // Truncate(10.01) = 10. A negative peak sets the axis top to 0.
            if (LMaximo >= 0)
            {
                AChart.ChartAreas["ChartArea1"].AxisY.Maximum = Math.Truncate(1.3 * LMaximo);
            }
            else
            {
                AChart.ChartAreas["ChartArea1"].AxisY.Maximum = 0;
            }

            // Applies all bound points and settings to the rendered chart.
            AChart.DataBind();
        }
    }
}
