/*
 * Checks that per-user settings survive a save and a fresh load: the query menu, saved report
 * preferences, and the favorites list built from stored registry values. Each test signs in its
 * own user name through TmspSitioPrueba.Firmar before saving, so what one test stores is not read
 * back by another. The first test proves this by signing in a different user and expecting
 * nothing. The Reporte helper builds the same two-parameter report for the side that saves and the
 * side that reads, so a rebuilt report matches what was stored unless a test changes it on
 * purpose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MspComun;
using Xunit;
using static PelvoMex.TmspReporteNGParam;

namespace PelvoMex.Tests
{
  public class TmspPersistenciaTests
  {
    /// <summary>
    /// Builds a report with a date parameter using the range operator and a string parameter using
    /// the list operator. Calling it twice with one id gives a report whose parameter names, types
    /// and operators match the saved one, which Recuperar requires.
    /// </summary>
    private static TmspReporteNG Reporte(Guid AId)
    {
      var LReporte = new TmspReporteNG { NombreReporte = "Análisis de ventas", Id = AId };
      LReporte.Parametros.Add(new TmspReporteNGParam { NombreParam = "FECHA", TipoParam = TmspReporteNGParamType.prmtypDate,
        TipoOperador = TmspReporteNGOperatorType.oprtrtypEntre, TipoModificador = TmspReporteNGParamModifier.prmmdfrNinguno });
      LReporte.Parametros.Add(new TmspReporteNGParam { NombreParam = "CLIENTE", TipoParam = TmspReporteNGParamType.prmtypString,
        TipoOperador = TmspReporteNGOperatorType.oprtrtypEnLista, TipoModificador = TmspReporteNGParamModifier.prmmdfrMostrarTodo });
      return LReporte;
    }

    [Fact]
    public void MenuDelUsuarioGuardadoYRecuperado()
    {
      TmspSitioPrueba.Firmar("MENU");
      var LMenu = new TmspMenuConsultas();
      LMenu.CargarTodasConsultas();
      // The fourth menu entry is changed in both visibility and position so that the reloaded item
      // shows whether both fields were stored.
      LMenu.ListaMenuConsultas[3].Visible = false;
      LMenu.ListaMenuConsultas[3].Posicion = 15;
      new TmspPersMenuConsultas().Guardar(LMenu);

      // A new persistence object is used so the item can only come from storage and not from state
      // kept in the instance that saved it.
      TmspMenuConsultasItem LItem = new TmspPersMenuConsultas().Recuperar().ListaMenuConsultas[3];
      Assert.Equal(new object[] { "MspInventarios.TmspConsInvValor", "Inventario actual", false, 15 },
        new object[] { LItem.Tipo, LItem.Descripcion, LItem.Visible, LItem.Posicion });
      TmspSitioPrueba.Firmar("OTRO_MENU");
      // Another user has no stored menu, so Recuperar returns null instead of an empty menu.
      Assert.Null(new TmspPersMenuConsultas().Recuperar());
    }

    [Fact]
    public void FavoritasDelUsuarioDesdeElRegistry()
    {
      TmspSitioPrueba.Firmar("FAVORITAS");
      // Starts with an empty id; the assertion after Recuperar expects Guardar to have given the
      // report a real one.
      TmspReporteNG LReporte = Reporte(Guid.Empty);
      LReporte.NombreReporteFavorito = "Mis clientes";
      new TmspPersPreferenciasReporteNG(LReporte).Guardar();
      // This second saved report has no favorite name, and the expected list below does not
      // include it.
      new TmspPersPreferenciasReporteNG(Reporte(new Guid("11111111111111111111111111111111"))).Guardar();
      var LPredefinida = Guid.NewGuid(); // como la guarda la consulta de ventas del año
      // Writes a favorite straight into the user's registry branch, as a predefined query would.
      // The value name is the favorite's guid and the value is its description.
      new TmspPersValorSerializado(TmspStrgyVarGlobales.GetInstancia().GetSesion("Config"))
      {
        LlaveRegistry = @"\W2\FAVORITAS\Consultas\VentasDelAnio", NombreValorRegistry = LPredefinida.ToString(), ValorRegistry = "Ventas anuales"
      }.Guardar(new List<string>());

      var LFavoritas = new TpelvoMexFavoritas();
      new TmspPersConsultasFavoritas(LFavoritas).Recuperar();
      Assert.NotEqual(Guid.Empty, LReporte.Id);
      // Each favorite is flattened to parent key, type, guid and description and then sorted, so
      // the load order does not matter. The report favorite's parent key is the report name with
      // spaces and the accent removed.
      Assert.Equal(new[] { "Analisisdeventas|PelvoMex.TmspReporteNG|" + LReporte.Id + "|Mis clientes",
        "VentasDelAnio|MspVentas.TmspConsVentasAnio|" + LPredefinida + "|Ventas anuales" },
        LFavoritas.ListaConsultasFavoritas.Select(LItem => LItem.LlavePadre + "|" + LItem.Tipo + "|" + LItem.GUID + "|" + LItem.Descripcion).OrderBy(LTexto => LTexto));
      // The generated menu links a report favorite to the custom report page by passing the query
      // name and the favorite's id.
      Assert.Contains("TmspPageReportesPers.aspx?consulta=Analisisdeventas&idfav=" + LReporte.Id, new TpelvoMexHTMLFavoritas().GetMenu(LFavoritas));

      new TmspPersPreferenciasReporteNG(LReporte).Eliminar();
      // The same favorites object is reloaded. Only the predefined guid is expected, so Recuperar
      // replaces the list instead of appending to it.
      new TmspPersConsultasFavoritas(LFavoritas).Recuperar();
      Assert.Equal(new[] { LPredefinida }, LFavoritas.ListaConsultasFavoritas.Select(LItem => LItem.GUID));
      TmspSitioPrueba.Firmar("SIN_FAVORITAS");
      // A user with nothing stored leaves the list empty, and the favorites loaded earlier are
      // cleared.
      new TmspPersConsultasFavoritas(LFavoritas).Recuperar();
      Assert.Empty(LFavoritas.ListaConsultasFavoritas);
    }

    [Fact]
    public void PreferenciasDeUnaFavoritaRecuperadas()
    {
      TmspSitioPrueba.Firmar("PREFERENCIAS");
      TmspReporteNG LGuardado = Reporte(Guid.Empty);
      LGuardado.NombreReporteFavorito = "Enero";
      // Sets the second date and two list items so the round trip covers the range end and list
      // values, not only defaults.
      LGuardado.Parametros[0].DateValue2 = new DateTime(2026, 1, 31);
      LGuardado.Parametros[1].ListValues = new List<string> { "C1", "C2" };
      new TmspPersPreferenciasReporteNG(LGuardado).Guardar();

      TmspReporteNG LReporte = Reporte(LGuardado.Id);
      // A new report with the same id is filled from storage; the flag, favorite name and both
      // values are then compared.
      new TmspPersPreferenciasReporteNG(LReporte).Recuperar();
      Assert.True(LReporte.ParametrosRecuperadosDeRegistry);
      Assert.Equal("Enero", LReporte.NombreReporteFavorito);
      Assert.Equal(new DateTime(2026, 1, 31), LReporte.Parametros[0].DateValue2);
      Assert.Equal(new[] { "C1", "C2" }, LReporte.Parametros[1].ListValues);

      TmspReporteNG LSinFavorita = Reporte(Guid.Empty);
      List<TmspReporteNGParam> LParametros = LSinFavorita.Parametros;
      // With an empty id there is nothing to look up: the parameter list keeps its original
      // instance and the flag stays false.
      new TmspPersPreferenciasReporteNG(LSinFavorita).Recuperar();
      Assert.Same(LParametros, LSinFavorita.Parametros);
      Assert.False(LSinFavorita.ParametrosRecuperadosDeRegistry);
    }

    /// <summary>
    /// Error codes the test expects: 4 when no preferences exist for the id, 1 when the parameter
    /// count differs, 2 when a parameter type differs, and 3 when an operator differs.
    /// </summary>
    [Theory]
    [InlineData(4)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void PreferenciasQueYaNoCorrespondenAlReporte(int ACodigoError)
    {
      TmspSitioPrueba.Firmar("PREFERENCIAS");
      TmspReporteNG LGuardado = Reporte(Guid.Empty);
      new TmspPersPreferenciasReporteNG(LGuardado).Guardar();
      TmspReporteNG LReporte = Reporte(ACodigoError == 4 ? Guid.NewGuid() : LGuardado.Id);
      if (ACodigoError == 1) { LReporte.Parametros.RemoveAt(1); }
      if (ACodigoError == 2) { LReporte.Parametros[0].TipoParam = TmspReporteNGParamType.prmtypDateTime; }
      if (ACodigoError == 3) { LReporte.Parametros[0].TipoOperador = TmspReporteNGOperatorType.oprtrtypIgual; }
      Assert.Equal(ACodigoError, Assert.Throws<TmspException>(() => new TmspPersPreferenciasReporteNG(LReporte).Recuperar()).CodigoError);
      // A rejected load must not mark the report as restored from the registry.
      Assert.False(LReporte.ParametrosRecuperadosDeRegistry);
    }
  }
}
