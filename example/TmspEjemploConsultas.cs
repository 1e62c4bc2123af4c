// Ejemplo del módulo de consultas ejecutivas: hace la parte del sitio (carpeta de la aplicación, petición con su sesión,
// usuario firmado y catálogos de la empresa) y llama al módulo como lo hacen las páginas, imprimiendo lo que regresa.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Web.UI.DataVisualization.Charting;
using MspComun;
using PelvoMex.Mobile;

namespace PelvoMex.Ejemplo
{
  /// <summary>
  /// Runs each query module in the order the pages use it and prints every result under a heading
  /// written by Titulo.
  /// </summary>
  internal static class TmspEjemploConsultas
  {
    /// <summary>
    /// IniciarSitio has to run first, because validation and the session read right after it work
    /// on HttpContext.Current; the cast to ArrayList throws if validation stored anything else
    /// under ListasSeleccion, and a missing entry fails at ToArray.
    /// </summary>
    private static void Main()
    {
      string LAplicacion = IniciarSitio();
      Titulo("Login de consultas ejecutivas");
      new TmspValLoginConsultas().EjecutarValidacion();
      Console.WriteLine("Listas de selección en la sesión: " + string.Join(", ", ((ArrayList)HttpContext.Current.Session["ListasSeleccion"]).ToArray()));

      TmspMenuConsultas LMenu = new TmspPersMenuConsultas().Recuperar();
      // When Recuperar gives null, a new menu is loaded with every query, so the web and mobile
      // builders below always receive a menu object.
      if (LMenu == null)
      {
        LMenu = new TmspMenuConsultas();
        LMenu.CargarTodasConsultas();
      }
      Titulo("Menú de consultas predefinidas (web)");
      Console.WriteLine(new TmspMenuConsultasHTML().GetMenu(LMenu));
      Titulo("Menú de consultas predefinidas (móvil)");
      Console.WriteLine(new TmspBuilderMenuConsPredisMobile().GetMenu(LMenu));

      // Report definitions are read from Reportes under the executable folder, while GeneraReporte
      // later writes into the site's Temporal folder.
      var LReporte = new TmspReporteNG { Usuario = "SYSDBA", Password = "masterkey", EmpresaId = 1, NombreSis = "W2",
        DBPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reportes") };
      var LReportes = LReporte.GetReportes();
      Titulo("Reportes personalizados");
      Console.WriteLine(string.Join(Environment.NewLine, LReportes));
      Titulo("Menú de reportes personalizados (web)");
      Console.WriteLine(new TmspBuilderMenuReportesPers().GetMenuReportesPers(LReportes));
      Titulo("Menú de reportes personalizados (móvil)");
      Console.WriteLine(new TmspBuilderMenuReportesPersMobile().GetMenuReportesPers(LReportes));

      // NombreReporte must be set before GetParamsReporte; the indexed assignments below expect at
      // least five parameters in a fixed order, and an index past the end throws.
      LReporte.NombreReporte = "Ventas por cliente";
      LReporte.GetParamsReporte();
      Titulo("Parámetros de " + LReporte.NombreReporte);
      foreach (TmspReporteNGParam LParam in LReporte.Parametros)
      {
        Console.WriteLine(LParam.NombreParamImp + ": " + LParam.TipoParam + ", " + LParam.TipoOperador + ", " + LParam.TipoModificador
          + (LParam.TieneValorDefault ? ", con valor default" : string.Empty));
      }
      // Only the second date of the first parameter is set, one value C002 goes into the second
      // parameter's list and the fifth is a yes/no set to true; the rest keep whatever
      // GetParamsReporte gave them.
      LReporte.Parametros[0].DateValue2 = new DateTime(2026, 1, 31);
      LReporte.Parametros[1].ListValues.Add("C002");
      LReporte.Parametros[4].SiNoValue = true;
      LReporte.GeneraReporte(Path.Combine(LAplicacion, "Temporal"));
      Titulo("Reporte generado");
      Console.WriteLine(LReporte.BodyReporte);

      // The favorite name goes on the same report object that the preferences store receives, and
      // the favorites are then read into a fresh TpelvoMexFavoritas that both menu builders share.
      LReporte.NombreReporteFavorito = "Clientes de enero";
      new TmspPersPreferenciasReporteNG(LReporte).Guardar();
      var LFavoritas = new TpelvoMexFavoritas();
      new TmspPersConsultasFavoritas(LFavoritas).Recuperar();
      Titulo("Menú de favoritas (web)");
      Console.WriteLine(new TpelvoMexHTMLFavoritas().GetMenu(LFavoritas));
      Titulo("Menú de favoritas (móvil)");
      Console.WriteLine(new TmspBuilderMenuFavoritasMobile().GetMenu(LFavoritas));

      // The area and both series are added by name before ConfigurarGrafica, which gets an object
      // array holding the sales table and the labels 2026 and 2025.
      var LGrafica = new Chart();
      LGrafica.ChartAreas.Add(new ChartArea("ChartArea1"));
      LGrafica.Series.Add(new Series("Series1"));
      LGrafica.Series.Add(new Series("Series2"));
      new TmspGraficaConsVentasAnio().ConfigurarGrafica(LGrafica, new object[] { Tabla("VentasAnio", new[] { "NOMBRE_CORTO", "VENTA_CANTIDAD_ACTUAL", "VENTA_CANTIDAD_ANTERIOR" },
        new object[] { "Ene", 120500m, 98000m }, new object[] { "Feb", 134200m, 101300m }, new object[] { "Mar", 128900m, 117600m }), "2026", "2025" });
      Titulo("Gráfica de ventas del año");
      foreach (Series LSerie in LGrafica.Series)
      {
        Console.WriteLine(LSerie.Name + ": " + string.Join(", ", LSerie.Points.Select(LPunto => LPunto.AxisLabel + " = " + LPunto.YValues[0])));
      }
      // Prints NaN if ConfigurarGrafica never assigns the maximum, since a new Axis starts at
      // double.NaN.
      Console.WriteLine("Máximo del eje Y: " + LGrafica.ChartAreas["ChartArea1"].AxisY.Maximum);
    }

    // La parte del sitio: la aplicación con el programa de exportación en exe/ y la carpeta Temporal/, la petición con su sesión,
    // el usuario firmado y los catálogos de la empresa. Regresa la carpeta física de la aplicación.
    private static string IniciarSitio()
    {
      // The trailing separator makes the physical path end in a directory separator, and this same
      // string becomes .appPath below.
      string LAplicacion = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sitio") + Path.DirectorySeparatorChar;
      Directory.CreateDirectory(Path.Combine(LAplicacion, "exe"));
      Directory.CreateDirectory(Path.Combine(LAplicacion, "Temporal"));
      File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LibReportesExport.exe"), Path.Combine(LAplicacion, "exe", "LibReportesExport.exe"), true);
      // Stores the physical and virtual roots under the AppDomain data keys that HttpRuntime
      // consults, so hosting paths resolve to Sitio and / without a web server.
      Thread.GetDomain().SetData(".appPath", LAplicacion);
      Thread.GetDomain().SetData(".appVPath", "/");
      // A fake request for Default.aspx with an empty query whose output is discarded into a
      // StringWriter; the session has id EJEMPLO, a 20-minute timeout, is new, cookie based,
      // in-process and writable.
      var LContexto = new HttpContext(new SimpleWorkerRequest("Default.aspx", string.Empty, new StringWriter()));
      SessionStateUtility.AddHttpSessionStateToContext(LContexto, new HttpSessionStateContainer("EJEMPLO", new SessionStateItemCollection(),
        new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
      HttpContext.Current = LContexto;

      // The singleton's user is GERENTE with privilege C00, and the catalog tables go into the
      // company session's DataSet; running this twice would throw DuplicateNameException because
      // the table names repeat.
      TmspStrgyVarGlobales.GetInstancia().Sistema = "W2";
      TmspStrgyVarGlobales.GetInstancia().Usuario = new TmspBoUsuario { Nombre = "GERENTE" };
      TmspStrgyVarGlobales.GetInstancia().Usuario.Privilegios.Add("C00");
      DataSet LCatalogos = TmspStrgyVarGlobales.GetInstancia().GetSesion("Empresa").Catalogos;
      LCatalogos.Tables.Add(Tabla("LineasArticulos", new[] { "NOMBRE" }, new object[] { "Abarrotes" }, new object[] { "Lácteos" }));
      LCatalogos.Tables.Add(Tabla("Almacenes", new[] { "NOMBRE" }, new object[] { "General" }, new object[] { "Norte" }));
      LCatalogos.Tables.Add(Tabla("Bancos", new[] { "NOMBRE" }, new object[] { "Banco del Norte" }));
      return LAplicacion;
    }

    /// <summary>
    /// Columns whose names start with VENTA are decimal and all others string, so for VentasAnio
    /// NOMBRE_CORTO is string and both VENTA_CANTIDAD columns take the m literals; each row array
    /// fills columns by position, and a row with more values than columns throws ArgumentException.
    /// </summary>
    private static DataTable Tabla(string ANombre, string[] AColumnas, params object[][] ARenglones)
    {
      var LTabla = new DataTable(ANombre);
      foreach (string LColumna in AColumnas)
      {
        LTabla.Columns.Add(LColumna, LColumna.StartsWith("VENTA") ? typeof(decimal) : typeof(string));
      }
      foreach (object[] LRenglon in ARenglones)
      {
        LTabla.Rows.Add(LRenglon);
      }
      return LTabla;
    }

    private static void Titulo(string ATitulo)
    {
      // The blank line separates each printed section from the previous one.
      Console.WriteLine();
      Console.WriteLine("== " + ATitulo + " ==");
    }
  }
}
