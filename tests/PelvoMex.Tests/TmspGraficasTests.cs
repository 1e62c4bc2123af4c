/*
 * Checks the chart configurators of the executive queries against the Chart stub. Each test builds
 * a chart laid out like the page's, passes one configurator an object array (a DataTable followed
 * by captions) and flattens the result into strings: the series name, the points as rendered by
 * Puntos, the series color, the Y-axis maximum, the label style and the legends. The cases cover a
 * single period, a year by month, the balance pies, negative amounts, a chart configured twice and
 * missing data, where the chart must stay as it was declared.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web.UI.DataVisualization.Charting;
using Xunit;

namespace PelvoMex.Tests
{
  public class TmspGraficasTests
  {
    // La gráfica como la declara la página: ChartArea1, Series1 y Series2.
    private static Chart Grafica()
    {
      // SinDatosLaGraficaQuedaIgual expects exactly Series1 and Series2 back, and the other tests
      // expect configurators to rename or drop them, so every test starts from this layout.
      var LGrafica = new Chart();
      LGrafica.ChartAreas.Add(new ChartArea("ChartArea1"));
      LGrafica.Series.Add(new Series("Series1"));
      LGrafica.Series.Add(new Series("Series2"));
      return LGrafica;
    }

    private static DataTable Tabla(string[] AColumnas, params object[][] ARenglones)
    {
      var LTabla = new DataTable();
      foreach (string LColumna in AColumnas)
      {
        // The column type follows the name: a name ending in CORTO is text and any other is
        // decimal. Row values must therefore come in column order, with numbers in the amount
        // columns, or Rows.Add fails.
        LTabla.Columns.Add(LColumna, LColumna.EndsWith("CORTO") ? typeof(string) : typeof(decimal));
      }
      foreach (object[] LRenglon in ARenglones)
      {
        LTabla.Rows.Add(LRenglon);
      }
      return LTabla;
    }

    private static string Puntos(Series ASerie)
    {
      // Each point becomes label=Y, where the label is AxisLabel when set and XValue otherwise. It
      // adds :MarkerStyle and size only when MarkerSize is above 0, and :color only when the point
      // has its own color. For example, a point labelled Feb with Y 300, a size 8 Circle marker
      // and no color gives Feb=300:Circle8.
      return string.Join(" ", ASerie.Points.Select(LPunto => (LPunto.AxisLabel ?? LPunto.XValue.ToString()) + "=" + LPunto.YValues[0]
        + (LPunto.MarkerSize > 0 ? ":" + LPunto.MarkerStyle + LPunto.MarkerSize : string.Empty)
        + (LPunto.Color.IsEmpty ? string.Empty : ":" + ColorTranslator.ToHtml(LPunto.Color))));
    }

    private static Action<Chart, object[]> Configuracion(string AGrafica)
    {
      // Maps a test key to the bound configurator. The default arm serves CxPAnalisis.PorVencer
      // and also any key not listed above.
      switch (AGrafica)
      {
        case "VentasPorPeriodo": return new TmspGraficaConsVentasPorPeriodo().ConfigurarGrafica;
        case "ComprasPeriodo": return new TmspGraficaConsComprasPeriodo().ConfigurarGrafica;
        case "VentasAnio": return new TmspGraficaConsVentasAnio().ConfigurarGrafica;
        case "ComprasAnio": return new TmspGraficaConsComprasAnio().ConfigurarGrafica;
        case "InvValorAnio": return new TmspGraficaConsInvValorAnio().ConfigurarGrafica;
        case "CxCCartera.Totales": return new TmspGraficaConsCxCCartera().ConfigurarGraficaTotales;
        case "CxCCartera.Vencido": return new TmspGraficaConsCxCCartera().ConfigurarGraficaVencido;
        case "CxCCartera.PorVencer": return new TmspGraficaConsCxCCartera().ConfigurarGraficaPorVencer;
        case "CxPAnalisis.Totales": return new TmspGraficaConsCxPAnalisis().ConfigurarGraficaTotales;
        case "CxPAnalisis.Vencido": return new TmspGraficaConsCxPAnalisis().ConfigurarGraficaVencido;
        default: return new TmspGraficaConsCxPAnalisis().ConfigurarGraficaPorVencer;
      }
    }

    [Theory]
    [InlineData("VentasPorPeriodo", "VENTA")]
    [InlineData("ComprasPeriodo", "COMPRA")]
    public void GraficaDeUnPeriodo(string AGrafica, string AColumna)
    {
      // The column names are built from the prefix, so the same data feeds both the sales and the
      // purchases configurator.
      string[] LColumnas = { AColumna + "_CANTIDAD_ACTUAL", AColumna + "_CANTIDAD_ANTERIOR" };
      Chart LGrafica = Grafica();
      Configuracion(AGrafica)(LGrafica, new object[] { Tabla(LColumnas, new object[] { 1500.5m, 2000m }), "Enero 2026" });
      // Each string holds the series name, its points and then the series color. The X label Total
      // and the colors are fixed, while the first series takes its name from the caption passed
      // after the table.
      Assert.Equal(new[] { "Enero 2026:Total=1500.5:#58D469", "Año anterior:Total=2000:#418CF0" },
        LGrafica.Series.Select(LSerie => LSerie.Name + ":" + Puntos(LSerie) + ":" + ColorTranslator.ToHtml(LSerie.Color)));
      // The expected maxima are 1.3 times the larger amount: 2000 gives 2600 here and 10000 gives
      // 13000 below.
      Assert.Equal(2600, LGrafica.ChartAreas["ChartArea1"].AxisY.Maximum);
      Assert.Equal("TopLeft", LGrafica.Series[0]["LabelStyle"]);

      // The same chart is configured again. The series are expected to be renamed, to hold only
      // the new point each, and the legend must not be added twice.
      Configuracion(AGrafica)(LGrafica, new object[] { Tabla(LColumnas, new object[] { 10000m, 20m }), "Febrero 2026" });
      Assert.Equal(new[] { "Febrero 2026:Total=10000", "Año anterior:Total=20" }, LGrafica.Series.Select(LSerie => LSerie.Name + ":" + Puntos(LSerie)));
      Assert.Equal(13000, LGrafica.ChartAreas["ChartArea1"].AxisY.Maximum);
      Assert.Single(LGrafica.Legends);
    }

    [Fact]
    public void ComprasDeUnPeriodoEnNegativo()
    {
      Chart LGrafica = Grafica();
      new TmspGraficaConsComprasPeriodo().ConfigurarGrafica(LGrafica,
        new object[] { Tabla(new[] { "COMPRA_CANTIDAD_ACTUAL", "COMPRA_CANTIDAD_ANTERIOR" }, new object[] { -300m, -100m }), "2026" });
      // With both amounts negative, the axis maximum is expected to be 0 and the labels move to
      // the bottom, in contrast to TopLeft for positive values.
      Assert.Equal(0, LGrafica.ChartAreas["ChartArea1"].AxisY.Maximum);
      Assert.Equal(new[] { "BottomLeft", "BottomRight" }, LGrafica.Series.Select(LSerie => LSerie["LabelStyle"]));
    }

    [Theory]
    [InlineData("VentasAnio", "NOMBRE_CORTO", "VENTA_CANTIDAD_ACTUAL", "VENTA_CANTIDAD_ANTERIOR")]
    [InlineData("ComprasAnio", "NOMBRE_CORTO", "COMPRA_CANTIDAD_ACTUAL", "COMPRA_CANTIDAD_ANTERIOR")]
    [InlineData("InvValorAnio", "MES_CORTO", "VALOR_ACTUAL", "VALOR_ANTERIOR")]
    public void GraficaDelAnio(string AGrafica, string AMes, string AActual, string AAnterior)
    {
      // Two months, with current amounts of 100 and 300 and previous amounts of 150 and 250. The
      // largest, 300, gives the expected maximum of 390.
      DataTable LTabla = Tabla(new[] { AMes, AActual, AAnterior }, new object[] { "Ene", 100m, 150m }, new object[] { "Feb", 300m, 250m });
      Chart LGrafica = Grafica();
      Configuracion(AGrafica)(LGrafica, new object[] { LTabla, "2026", "2025" });
      // Current-year points carry Circle markers and previous-year points Triangle markers, both
      // of size 8. The trailing color is the series color, not a point color.
      Assert.Equal(new[] { "2026:Ene=100:Circle8 Feb=300:Circle8:#277131", "2025:Ene=150:Triangle8 Feb=250:Triangle8:#0C4CA1" },
        LGrafica.Series.Select(LSerie => LSerie.Name + ":" + Puntos(LSerie) + ":" + ColorTranslator.ToHtml(LSerie.Color)));
      Assert.Equal(390, LGrafica.ChartAreas["ChartArea1"].AxisY.Maximum);

      LGrafica = Grafica();
      // A previous-year caption of "0", with amounts of -5 and 0, is expected to leave only the
      // current-year series and an axis maximum of 0.
      Configuracion(AGrafica)(LGrafica, new object[] { Tabla(new[] { AMes, AActual, AAnterior }, new object[] { "Ene", -5m, 0m }), "2026", "0" });
      Assert.Equal(new[] { "2026" }, LGrafica.Series.Select(LSerie => LSerie.Name));
      Assert.Equal(0, LGrafica.ChartAreas["ChartArea1"].AxisY.Maximum);
    }

    [Theory]
    [InlineData("CxCCartera")]
    [InlineData("CxPAnalisis")]
    public void GraficasDeSaldos(string AGrafica)
    {
      // The breakdowns add up to their totals: 10+20+30 = 60 overdue and 40+25+25 = 90 still to
      // come due.
      DataTable LTabla = Tabla(new[] { "SALDO_VENCIDO", "SALDO_X_VENCER", "SALDO_VENCIDO_PER1", "SALDO_VENCIDO_PER2", "SALDO_VENCIDO_PER3",
        "SALDO_X_VENCER_PER1", "SALDO_X_VENCER_PER2", "SALDO_X_VENCER_PER3" }, new object[] { 60m, 90m, 10m, 20m, 30m, 40m, 25m, 25m });
      object[] LDatos = { LTabla, "1 a 30 días", "31 a 60 días", "Más de 60 días" };
      // Select is lazy, so each chart is built, and its inner asserts run, only when Assert.Equal
      // below enumerates LPuntos. Each pie type gets a fresh chart.
      var LPuntos = new[] { "Totales", "Vencido", "PorVencer" }.Select(LTipo =>
      {
        Chart LGrafica = Grafica();
        Configuracion(AGrafica + "." + LTipo)(LGrafica, LDatos);
        Assert.Equal(new[] { "Series1" }, LGrafica.Series.Select(LSerie => LSerie.Name));
        Assert.Equal(SeriesChartType.Pie, LGrafica.Series[0].ChartType);
        Assert.Equal("ChartArea1", LGrafica.Legends["Default"].DockedToChartArea);
        return Puntos(LGrafica.Series[0]);
      });
      // The totals pie splits into 60 overdue and 90 to come due. The overdue pie splits the 60
      // across the three captions and adds the 90 as one slice; the to-come-due pie does the
      // reverse. Each slice has a fixed color.
      Assert.Equal(new[] { "Vencido=60:#AD0000 Por vencer=90:#447F00",
        "1 a 30 días=10:#E6E618 31 a 60 días=20:#E69B18 Más de 60 días=30:#AD0000 Por vencer=90:#447F00",
        "1 a 30 días=40:#124DF8 31 a 60 días=25:#760876 Más de 60 días=25:#447F00 Vencido=60:#AD0000" }, LPuntos);
    }

    [Theory]
    [InlineData("VentasPorPeriodo")]
    [InlineData("ComprasPeriodo")]
    [InlineData("VentasAnio")]
    [InlineData("ComprasAnio")]
    [InlineData("InvValorAnio")]
    [InlineData("CxCCartera.Totales")]
    [InlineData("CxCCartera.Vencido")]
    [InlineData("CxCCartera.PorVencer")]
    [InlineData("CxPAnalisis.Totales")]
    [InlineData("CxPAnalisis.Vencido")]
    [InlineData("CxPAnalisis.PorVencer")]
    public void SinDatosLaGraficaQuedaIgual(string AGrafica)
    {
      // Four captions follow the data so that every configurator finds as many as it reads,
      // whether one, two or three.
      Chart LGrafica = Grafica();
      // Las de un período reciben null cuando no hay datos; las demás, una tabla vacía.
      Configuracion(AGrafica)(LGrafica, new object[] { AGrafica.Contains("Periodo") ? null : new DataTable(), "2026", "2025", "", "" });
      // Without data, no legend is added, both series remain and the axis maximum is expected to
      // be NaN.
      Assert.Empty(LGrafica.Legends);
      Assert.Equal(new[] { "Series1", "Series2" }, LGrafica.Series.Select(LSerie => LSerie.Name));
      Assert.True(double.IsNaN(LGrafica.ChartAreas["ChartArea1"].AxisY.Maximum));
    }
  }
}
