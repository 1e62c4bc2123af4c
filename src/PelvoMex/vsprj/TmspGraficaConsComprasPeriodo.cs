/*
 * Draws two side-by-side columns for a period, the current total and the previous one, read from
 * the first row of the DataTable in ADatos[0]. The first call on a chart adds the "Default" legend
 * and applies all styling. Later calls, which find that legend already present, only replace the
 * two points. The Y axis top is recalculated on every call from the larger total. ADatos[1] names
 * the current series, and the second series is always named "Año anterior".
 */
using System;
using System.Data;
using System.Drawing;
using System.Web.UI.DataVisualization.Charting;
using System.Web.UI.WebControls;
using MspComun;

namespace PelvoMex
{
    //CLASE QUE CONFIGURA LAS PROPIEDADES DE LA GRAFICA DE BARRA PARA COMPRAS POR PERIODO
    public class TmspGraficaConsComprasPeriodo
    {
        //funciones
        //procedimientos
        
        public void ConfigurarGrafica(Chart AChart, object[] ADatos)
        {
            // Only the type is checked. Rows[0] below still needs the table to have at least one
            // row.
            if(!(ADatos[0] is DataTable))return;
            
            // Both totals are read as text and converted with TmspOpcion.OpcStrToDecimal.
            decimal LTotalActual = TmspOpcion.OpcStrToDecimal((ADatos[0] as DataTable).Rows[0]["COMPRA_CANTIDAD_ACTUAL"].ToString());
            decimal LTotalAnterior = TmspOpcion.OpcStrToDecimal((ADatos[0] as DataTable).Rows[0]["COMPRA_CANTIDAD_ANTERIOR"].ToString());
            
            decimal LMaximo = LTotalActual;
            // The axis maximum is the larger of the two totals.
            if (LMaximo < LTotalAnterior) LMaximo = LTotalAnterior;
            

            // When both totals are negative the axis top becomes 0. Example: -50 and -80 give 0.
            // 100 and -20 give 100, so the axis top is Truncate(130) = 130.
            if (LTotalActual <0 && LTotalAnterior<0) LMaximo = 0;

            AChart.ChartAreas["ChartArea1"].AxisY.Maximum = (double)Math.Truncate(1.3M * LMaximo);
            // The current series name is updated on every call, including calls that skip the
            // styling block.
            AChart.Series[0].Name = ADatos[1].ToString();

            //Configuracion general para todos los puntos:
            if (AChart.Legends.IndexOf("Default") < 0)
            {
                AChart.Legends.Add(new Legend("Default"));
                AChart.Width = Unit.Pixel(300);

                AChart.ImageType = ChartImageType.Png;

                AChart.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = false;
                AChart.ChartAreas["ChartArea1"].AxisX.MajorGrid.Enabled = false;
                AChart.ChartAreas["ChartArea1"].AxisY.MajorGrid.Enabled = true;
                AChart.ChartAreas["ChartArea1"].AxisY.MajorGrid.LineColor = Color.LightGray;
                AChart.ChartAreas["ChartArea1"].AxisY.LabelStyle.Font = new Font("Arial", 9f, FontStyle.Regular);
                AChart.ChartAreas["ChartArea1"].AxisY.LabelStyle.Format = "#,##0";
                AChart.ChartAreas["ChartArea1"].ShadowColor = Color.Gray;
                AChart.ChartAreas["ChartArea1"].ShadowOffset = 3;
                AChart.ChartAreas["ChartArea1"].Position = new ElementPosition(0, 13, 100, 87);
                // Replaces the X axis label for the single category at position 1 with empty text,
                // so the "Total" category name is not printed under the columns.
                AChart.ChartAreas["ChartArea1"].AxisX.CustomLabels.Add(0.5, 1.5, string.Empty);

                AChart.Legends["Default"].Position = new ElementPosition(0, 0, 100, 12);
                AChart.Legends["Default"].LegendStyle = LegendStyle.Row;

                string LLabelStyle;
                // Places the label above the bar for a positive or zero total and below it for a
                // negative one. The Left/Right suffixes put the two series' labels on opposite
                // sides.
                if (LTotalActual >= 0) LLabelStyle = "TopLeft";
                else LLabelStyle = "BottomLeft";

                AChart.Series[0].BackGradientStyle = GradientStyle.LeftRight;
                AChart.Series[0].Color = ColorTranslator.FromHtml("#58D469");
                AChart.Series[0].BackSecondaryColor = ColorTranslator.FromHtml("#277131");
                AChart.Series[0].BorderColor = Color.Gray;
                AChart.Series[0].BorderWidth = 1;
                AChart.Series[0].ChartType = SeriesChartType.Column;
                AChart.Series[0].IsValueShownAsLabel = true;
                AChart.Series[0]["LabelStyle"] = LLabelStyle;
                AChart.Series[0].Font = new Font("Arial", 9f, FontStyle.Regular);
                AChart.Series[0].LabelFormat = "#,#0";
                AChart.Series[0].Points.Clear();
                AChart.Series[0].Points.AddXY("Total" , LTotalActual);

                if (LTotalAnterior >= 0) LLabelStyle = "TopRight";
                else LLabelStyle = "BottomRight";
                AChart.Series[1].BackGradientStyle = GradientStyle.LeftRight;
                AChart.Series[1].Color = ColorTranslator.FromHtml("#418CF0");
                AChart.Series[1].BackSecondaryColor = ColorTranslator.FromHtml("#0C4CA1");
                AChart.Series[1].BorderColor = Color.Gray;
                AChart.Series[1].BorderWidth = 1;
                AChart.Series[1].ChartType = SeriesChartType.Column;
                AChart.Series[1].IsValueShownAsLabel = true;
                AChart.Series[1]["LabelStyle"] = LLabelStyle;
                AChart.Series[1].Font = new Font("Arial", 9f, FontStyle.Regular);
                AChart.Series[1].LabelFormat = "#,#0";
                AChart.Series[1].Points.Clear();
                AChart.Series[1].Points.AddXY("Total", LTotalAnterior);
                // The second series' legend text is fixed here rather than taken from ADatos.
                AChart.Series[1].Name = "Año anterior";
            }
            else
            {
                // On later calls only the points change. Label positions chosen on the first pass
                // stay as they were, even if a total changes sign.
                AChart.Series[0].Points.Clear();
                AChart.Series[0].Points.AddXY("Total", LTotalActual);
                AChart.Series[1].Points.Clear();
                AChart.Series[1].Points.AddXY("Total", LTotalAnterior);
            }       

            // Applies the new points to the rendered chart.
            AChart.DataBind();
        }
    }
}
