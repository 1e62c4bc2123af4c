/*
 * Exercises TmspReporteNG against a folder of text .rep files that acts as the report store, and
 * also tests the HTML reader and the parameter class. In each file the first line is the title
 * shown in the generated body. Each later line is a parameter written as name, type, modifier,
 * operator and default, separated by pipes. The constructor rebuilds the folder before every test,
 * so each test starts with the same four reports. Several tests call GetRequiredBufferSize or take
 * the private static mutex to check that the export library's session and lock are released after
 * errors. Generation writes per-user buffer files under the Temporal folder set up by
 * TmspSitioPrueba.IniciarPeticion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using MspComun;
using Xunit;
using static PelvoMex.TmspReporteNGParam;

namespace PelvoMex.Tests
{
  public class TmspReporteNGTests
  {
    /// <summary>
    /// Error 14 text, expected both when parameters are read and when a report is generated with a
    /// mix of auto-search names and names starting with ':'.
    /// </summary>
    private const string cMensajeDosTiposParametros = "No es posible generar consultas que tienen parámetros de auto-búsqueda y parámetros personalizados. "
      + "Verifique en el Reporteador que la consulta esté correctamente diseñada.";
    private static readonly string cCarpetaReportes = Path.Combine(Path.GetTempPath(), "PelvoMexReportes");

    // El almacén de reportes: un archivo <reporte>.rep por reporte.
    public TmspReporteNGTests()
    {
      // xUnit creates a new instance for each test, so this runs before every test. Deleting the
      // folder drops files such as Operadores.rep or reporte.html that other tests added, which
      // keeps the listing test at four reports.
      if (Directory.Exists(cCarpetaReportes)) Directory.Delete(cCarpetaReportes, true);
      Directory.CreateDirectory(cCarpetaReportes);
      // Eight parameters cover every type. The last two have an empty default field, which the
      // defaults test expects to leave TieneValorDefault false.
      EscribirReporte("Análisis de ventas", "Análisis de ventas por cliente", "FECHA|TDate|i|entre|01/01/2026", "CLIENTE|TString||enlista|C001",
        "IMPORTE|TDouble|t|>=|1500.5", "ZONA|TInteger||=|3", "HORA|TTime||<|18:30:00", "ALTA|TDateTime||>|02/03/2026 10:00:00",
        "CREDITO|TSiNo||=|", "NOMBRE|TString||como|");
      EscribirReporte("Existencias", "Existencias del almacén");
      // CLIENTE counts as auto-search and :ZONA_ID does not, so this report must fail with error
      // 14.
      EscribirReporte("Mixto", "Mixto", "CLIENTE|TString||=|", ":ZONA_ID|TInteger||=|");
      // An empty file is a report that exists but cannot be built; the test expects error 9.
      File.WriteAllText(Path.Combine(cCarpetaReportes, "Blanco.rep"), string.Empty);
    }

    private static void EscribirReporte(string ANombre, params string[] ARenglones)
    {
      File.WriteAllText(Path.Combine(cCarpetaReportes, ANombre + ".rep"), string.Join("\n", ARenglones) + "\n");
    }

    private static TmspReporteNG Reporte(string ANombre)
    {
      // Points DBPath at the temporary folder, so GetReportes and GetParamsReporte read the .rep
      // files written above.
      return new TmspReporteNG { Usuario = "SYSDBA", Password = "masterkey", DBPath = cCarpetaReportes, EmpresaId = 1, NombreSis = "W2", NombreReporte = ANombre };
    }

    [Fact]
    public void ListaDeReportesDeLaCarpeta()
    {
      // Names come back without the .rep extension. They are sorted here because listing order is
      // not asserted.
      Assert.Equal(new[] { "Análisis de ventas", "Blanco", "Existencias", "Mixto" }, Reporte("").GetReportes().OrderBy(LNombre => LNombre));
    }

    [Fact]
    public async Task ErroresDeConexionLiberanLaLibreria()
    {
      TmspReporteNG LReporte = Reporte("");
      LReporte.Usuario = "";
      // An empty user name fails before any report is read.
      Assert.Throws<ApplicationException>(() => LReporte.GetReportes());
      LReporte = Reporte("Existencias");
      LReporte.DBPath = Path.Combine(cCarpetaReportes, "NoExiste");
      Assert.Equal("La carpeta de la base de datos de reportes no existe: " + LReporte.DBPath,
        Assert.Throws<TmspException>(() => LReporte.GetParamsReporte()).Message);
      // Otra petición, en otro hilo, sigue teniendo respuesta.
      Task<List<string>> LOtraPeticion = Task.Run(() => Reporte("").GetReportes());
      // If either failure had left the library lock held, this call on another thread would block
      // and the 10-second delay would win WhenAny.
      Assert.Same(LOtraPeticion, await Task.WhenAny(LOtraPeticion, Task.Delay(10000)));
      Assert.Equal(4, (await LOtraPeticion).Count);
    }

    [Fact]
    public void ParametrosConSusTiposModificadoresYOperadores()
    {
      string[] LTipos = { "TInteger", "TDouble", "TString", "TDate", "TTime", "TDateTime", "TSiNo" };
      string[] LModificadores = { "i", "t", "" };
      string[] LOperadores = { "=", "<>", ">", ">=", "<", "<=", "como", "nocomo", "entre", "noentre", "enlista", "noenlista", "blanco", "noenblanco" };
      // Parameter i gets type i % 7, modifier i % 3 and the i-th operator. For example, P8 gets
      // TDouble, an empty modifier and "entre". Its default field is empty.
      EscribirReporte("Operadores", new[] { "Operadores" }.Concat(LOperadores.Select((LOperador, i) => "P" + i + "|" + LTipos[i % 7] + "|" + LModificadores[i % 3] + "|" + LOperador + "|")).ToArray());
      TmspReporteNG LReporte = Reporte("Operadores");
      LReporte.GetParamsReporte();

      Assert.Equal(Enumerable.Range(0, 14).Select(i => "P" + i), LReporte.Parametros.Select(LParam => LParam.NombreParam));
      // The test expects each enum's numeric order to match the order of the strings above, so the
      // i-th string maps to enum value i.
      Assert.Equal(Enumerable.Range(0, 14).Select(i => (TmspReporteNGParamType)(i % 7)), LReporte.Parametros.Select(LParam => LParam.TipoParam));
      Assert.Equal(Enumerable.Range(0, 14).Select(i => (TmspReporteNGParamModifier)(i % 3)), LReporte.Parametros.Select(LParam => LParam.TipoModificador));
      Assert.Equal(Enumerable.Range(0, 14).Select(i => (TmspReporteNGOperatorType)i), LReporte.Parametros.Select(LParam => LParam.TipoOperador));
      Assert.DoesNotContain(LReporte.Parametros, LParam => LParam.TieneValorDefault);
      LReporte.Parametros.ForEach(LParam => LParam.Validar()); // sin valores aún: ni cadenas ni listas
    }

    [Fact]
    public void ParametrosConSusValoresDefault()
    {
      TmspReporteNG LReporte = Reporte("Análisis de ventas");
      LReporte.GetParamsReporte();
      List<TmspReporteNGParam> LParams = LReporte.Parametros;

      // Defaults are parsed per type. The date goes to DateValue, the list default becomes a
      // one-item list, and the time default comes back as a DateTime on a fixed base date.
      Assert.Equal(new DateTime(2026, 1, 1), LParams[0].DateValue);
      Assert.Equal(new[] { "C001" }, LParams[1].ListValues);
      Assert.Equal(new object[] { 1500.5, 3, new DateTime(1900, 1, 1, 18, 30, 0), new DateTime(2026, 3, 2, 10, 0, 0) },
        new object[] { LParams[2].DoubleValue, LParams[3].IntValue, LParams[4].TimeValue, LParams[5].DateTimeValue });
      // The first six defaults are non-empty. CREDITO and NOMBRE have empty defaults and report
      // false.
      Assert.Equal(new[] { true, true, true, true, true, true, false, false }, LParams.Select(LParam => LParam.TieneValorDefault));
    }

    [Fact]
    public void ReportesQueNoSePuedenConsultar()
    {
      // A blank report fails with code 9, and the following check confirms the library session was
      // closed on that path too.
      var LBlanco = Assert.Throws<TmspException>(() => Reporte("Blanco").GetParamsReporte());
      Assert.Equal(new object[] { 9, "No fue posible generar la consulta. Verifique en el Reporteador que la consulta esté correctamente diseñada." },
        new object[] { LBlanco.CodigoError, LBlanco.Message });
      Assert.Equal(0, TmspLibReportes.GetRequiredBufferSize()); // la sesión de la biblioteca quedó cerrada
      var LMixto = Assert.Throws<TmspException>(() => Reporte("Mixto").GetParamsReporte());
      Assert.Equal(new object[] { 14, cMensajeDosTiposParametros }, new object[] { LMixto.CodigoError, LMixto.Message });
      Assert.Equal(0, TmspLibReportes.GetRequiredBufferSize());
      // A missing .rep file gives a different message from a blank one.
      Assert.Equal("El reporte 'Ventas' no existe.", Assert.Throws<TmspException>(() => Reporte("Ventas").GetParamsReporte()).Message);
    }

    [Fact]
    public void ReporteGeneradoConLosValoresDados()
    {
      string LTemporal = Path.Combine(TmspSitioPrueba.IniciarPeticion(), "Temporal");
      // Stale buffer files: an image left by this user and an HTML file owned by another user.
      File.WriteAllText(Path.Combine(LTemporal, "BufferRepNG_SYSDBA1.png"), "imagen anterior");
      File.WriteAllText(Path.Combine(LTemporal, "BufferRepNG_OTRO.html"), "de otro usuario");
      TmspReporteNG LReporte = Reporte("Análisis de ventas");
      LReporte.GetParamsReporte();
      List<TmspReporteNGParam> LParams = LReporte.Parametros;
      // Fills the values that the defaults left open: the range end, a second list item, the
      // yes/no flag and the text for the "como" operator.
      LParams[0].DateValue2 = new DateTime(2026, 1, 31);
      LParams[1].ListValues.Add("C002");
      LParams[6].SiNoValue = true;
      LParams[7].StringValue = "Pérez";
      LReporte.GeneraReporte(LTemporal);

      // The body prints each parameter's operator with its value, with < and > HTML-escaped.
      foreach (string LValor in new[] { "Análisis de ventas por cliente", "<td class=\"valor\">entre 01/01/2026 y 31/01/2026</td>",
        "enlista (C001, C002)", "(Todos)", "= 3", "&lt; 18:30:00", "&gt; 02/03/2026 10:00:00", "= S", "como Pérez" }) {
        Assert.Contains(LValor, LReporte.BodyReporte);
      }
      Assert.Contains("border-collapse", LReporte.StyleReporte);
      // The width attribute in the body must equal AnchoReporte.
      Assert.Contains("width=\"" + LReporte.AnchoReporte + "\"", LReporte.BodyReporte);
      Assert.True(LReporte.AnchoReporte > 0);
      // After generation only this user's old buffer image is gone and a fresh HTML buffer exists;
      // the other user's file is untouched.
      Assert.Equal(new[] { "BufferRepNG_OTRO.html", "BufferRepNG_SYSDBA.html" }, Directory.GetFiles(LTemporal).Select(Path.GetFileName).OrderBy(LNombre => LNombre));
    }

    [Fact]
    public async Task OtroReporteDelUsuarioNoBorraElQueSeEstaLeyendo()
    {
      string LTemporal = Path.Combine(TmspSitioPrueba.IniciarPeticion(), "Temporal");
      HttpContext LContexto = HttpContext.Current;
      string LEnCurso = Path.Combine(LTemporal, "BufferRepNG_SYSDBA.html");
      File.WriteAllText(LEnCurso, "reporte que otra petición generó y aún no lee");
      // La otra petición tiene la biblioteca mientras genera y lee su reporte.
      var LMutex = (Mutex)typeof(TmspReporteNG).GetField("FMutex", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
      TmspReporteNG LReporte = Reporte("Existencias");
      Task LPeticion;
      LMutex.WaitOne();
      try {
        // The task sets HttpContext.Current itself so GeneraReporte resolves the same request and
        // Temporal folder as the test thread.
        LPeticion = Task.Run(() => { HttpContext.Current = LContexto; LReporte.GeneraReporte(LTemporal); });
        Thread.Sleep(500);
        // While the mutex is held, the user's pending HTML still exists, so generation does not
        // delete buffer files before it owns the mutex.
        Assert.True(File.Exists(LEnCurso));
      }
      finally {
        LMutex.ReleaseMutex();
      }
      await LPeticion;
      Assert.Contains("Existencias del almacén", LReporte.BodyReporte);
    }

    [Fact]
    public void ReporteSinParametrosYErroresDeLaExportacion()
    {
      string LTemporal = Path.Combine(TmspSitioPrueba.IniciarPeticion(), "Temporal");
      TmspReporteNG LReporte = Reporte("Existencias");
      LReporte.GetParamsReporte();
      // A report without parameters can be generated right after GetParamsReporte, with no values
      // to fill in.
      LReporte.GeneraReporte(LTemporal);
      Assert.Contains("Existencias del almacén", LReporte.BodyReporte);

      LReporte = Reporte("Mixto");
      // The parameters are added by hand without GetParamsReporte, so the mix check also has to
      // run in GeneraReporte.
      LReporte.Parametros.Add(new TmspReporteNGParam { NombreParam = "CLIENTE", TipoParam = TmspReporteNGParamType.prmtypString, StringValue = "C001" });
      LReporte.Parametros.Add(new TmspReporteNGParam { NombreParam = ":ZONA_ID", TipoParam = TmspReporteNGParamType.prmtypInteger, IntValue = 3 });
      var LMixto = Assert.Throws<TmspException>(() => LReporte.GeneraReporte(LTemporal));
      Assert.Equal(new object[] { 14, cMensajeDosTiposParametros }, new object[] { LMixto.CodigoError, LMixto.Message });
      LReporte.NombreReporte = "Ventas";
      // An unknown report name gets past the parameter check and fails in the export step with a
      // plain Exception carrying an error code.
      Assert.StartsWith("Error al generar el reporte, CodError:", Assert.Throws<Exception>(() => LReporte.GeneraReporte(LTemporal)).Message);
    }

    [Fact]
    public void LecturaDelHtmlDelReporte()
    {
      string LArchivo = Path.Combine(cCarpetaReportes, "reporte.html");
      File.WriteAllText(LArchivo, "<html><p>sin cuerpo</p></html>");
      // HTML without a body element is read as an empty result. A missing file gives code 1.
      Assert.Equal("La consulta no arrojó resultados.", Assert.Throws<TmspException>(() => new TmspReporteNGHtmlReader(LArchivo).LeerHtmlReporte()).Message);
      Assert.Equal(1, Assert.Throws<TmspException>(() => new TmspReporteNGHtmlReader(LArchivo + ".no").LeerHtmlReporte()).CodigoError);

      File.WriteAllText(LArchivo, "<html><body class=\"r\"><img src=\"BufferRepNG_SYSDBA1.PNG\"><img src=\"logo.gif\"></body></html>");
      var LLector = new TmspReporteNGHtmlReader(LArchivo);
      LLector.LeerHtmlReporte();
      // Only the body's inner markup is kept. The buffer image is prefixed with the Temporal
      // folder path, and every image source gets a numeric rand query.
      Assert.Matches("^<img src=\"\\.\\\\Temporal\\\\BufferRepNG_SYSDBA1\\.PNG\\?rand=\\d+\"><img src=\"logo\\.gif\\?rand=\\d+\">$", LLector.BodyReporte);
      // Without a width or style in the HTML, AnchoReporte is -1 and StyleReporte stays null.
      Assert.Equal(-1, LLector.AnchoReporte);
      Assert.Null(LLector.StyleReporte);
    }

    [Fact]
    public void ValoresEscritosParaLaExportacion()
    {
      var LRango = new TmspReporteNGParam { TipoParam = TmspReporteNGParamType.prmtypString, TipoOperador = TmspReporteNGOperatorType.oprtrtypEntre, StringValue = "A" };
      var LLista = new TmspReporteNGParam { TipoParam = TmspReporteNGParamType.prmtypInteger, TipoOperador = TmspReporteNGOperatorType.oprtrtypNoEnLista,
        ListValues = new List<string> { "1", "", "3" } };
      var LVacio = new TmspReporteNGParam { TipoParam = TmspReporteNGParamType.prmtypString, TipoOperador = TmspReporteNGOperatorType.oprtrtypComo };
      var LSiNo = new TmspReporteNGParam { TipoParam = TmspReporteNGParamType.prmtypSiNo, TipoModificador = TmspReporteNGParamModifier.prmmdfrMostrarTodo };
      // Values are written as first value, '#', second value and a closing '&', with a space for
      // an empty part. A range with only "A" gives "A# &". List items are joined with '#', so {1,
      // "", 3} gives "1# #3&". An unset yes/no gives "N&", and the show-all modifier gives "t&".
      Assert.Equal(new[] { "A# &", "1# #3&", " &", "N&", "t&" },
        new[] { LRango.ValueToString(), LLista.ValueToString(), LVacio.ValueToString(), LSiNo.ValueToString(), LSiNo.ModifierToString() });
      LLista.ListValues.Clear();
      // An empty list is written like an empty string value, as a single space.
      Assert.Equal(" &", LLista.ValueToString());
    }

    [Fact]
    public void ValidarRechazaLosSeparadores()
    {
      var LParam = new TmspReporteNGParam { TipoParam = TmspReporteNGParamType.prmtypString, TipoOperador = TmspReporteNGOperatorType.oprtrtypEntre, StringValue = "A", StringValue2 = "B" };
      LParam.Validar();
      LParam.StringValue2 = "B&C";
      // '&' and '#' are the separators that ValueToString writes, so Validar rejects them in the
      // second value and in list items.
      Assert.Equal("Los caracteres '&' y '#' no son válidos.", Assert.Throws<TmspException>(() => LParam.Validar()).Message);
      LParam = new TmspReporteNGParam { TipoParam = TmspReporteNGParamType.prmtypInteger, TipoOperador = TmspReporteNGOperatorType.oprtrtypEnLista,
        ListValues = new List<string> { "1", "2#3" } };
      Assert.Throws<TmspException>(() => LParam.Validar());
      LParam.ListValues = new List<string> { "1", null };
      // A null list item passes validation.
      LParam.Validar();
    }

    [Fact]
    public void NombreImpresoYAutoBusqueda()
    {
      string[] LNombres = { ":CLI_NOMBRE_CLIENTE", ":FECHA_", "CLIENTE_ID", ":X" };
      // Underscores become spaces and only the first letter stays upper case. A leading ':' is
      // dropped, and for ":CLI_NOMBRE_CLIENTE" the leading segment is dropped too.
      Assert.Equal(new[] { "Nombre cliente", "Fecha ", "Cliente id", "X" }, LNombres.Select(LNombre => new TmspReporteNGParam { NombreParam = LNombre }.NombreParamImp));
      // Names without a leading ':' count as auto-search, including the empty name. Names with ':'
      // do not.
      Assert.Equal(new[] { false, false, true, false, true }, LNombres.Concat(new[] { "" }).Select(LNombre => new TmspReporteNGParam { NombreParam = LNombre }.EsParamAutoSearch));
    }
  }
}
