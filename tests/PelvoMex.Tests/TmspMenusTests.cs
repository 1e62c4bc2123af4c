/*
 * Checks the HTML that the web and mobile menu builders produce for the predefined queries, the
 * favorites and the personalized reports, pulling links and attributes out with regular
 * expressions. The predefined menus must follow each item's Posicion and leave out hidden items,
 * while favorites and personalized reports are expected in order of description or name. Links are
 * expected URL-encoded as UTF-8 and visible text HTML-encoded with numeric entities. A query type
 * with no page mapping must raise TmspException naming that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MspComun;
using PelvoMex.Mobile;
using Xunit;

namespace PelvoMex.Tests
{
  public class TmspMenusTests
  {
    /// <summary>
    /// These GUIDs are fixed so the expected links can be written out. Concatenating a Guid into a
    /// string gives the lowercase hyphenated form used in the URLs.
    /// </summary>
    private static readonly Guid cGuidReporte = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");
    private static readonly Guid cGuidPredefinida = new Guid("7c9e6679-7425-40de-944b-e07fc1f90ae7");

    private static TmspMenuConsultas MenuDelUsuario()
    {
      var LMenu = new TmspMenuConsultas();
      LMenu.CargarTodasConsultas();
      // The changes are made by list index, so they depend on the order in which
      // CargarTodasConsultas loads the items. Both predefined-menu tests rely on the moved page
      // appearing last and on Mayores ventas being absent.
      LMenu.ListaMenuConsultas[0].Posicion = 20; // Ventas de un período, al final
      LMenu.ListaMenuConsultas[2].Visible = false; // Mayores ventas, oculta
      return LMenu;
    }

    private static string[] Capturas(string AHtml, string APatron)
    {
      // Returns the first capture group of every match in document order, so the assertions check
      // both the content and the order.
      return Regex.Matches(AHtml, APatron).Cast<Match>().Select(LMatch => LMatch.Groups[1].Value).ToArray();
    }

    private static TpelvoMexFavoritas Favoritas()
    {
      // The report favorite comes first in the list, but its description, Zona norte, sorts after
      // Año & mes. This lets the tests tell list order from sorted order.
      return new TpelvoMexFavoritas
      {
        ListaConsultasFavoritas = new List<TpelvoMexItemFavoritas>
        {
          new TpelvoMexItemFavoritas { GUID = cGuidReporte, Descripcion = "Zona norte", Tipo = "PelvoMex.TmspReporteNG", LlavePadre = "Ventas por cliente" },
          new TpelvoMexItemFavoritas { GUID = cGuidPredefinida, Descripcion = "Año & mes", Tipo = "MspVentas.TmspConsVentasAnio", LlavePadre = "VentasDelAnio" }
        }
      };
    }

    [Fact]
    public void MenuPredefinidoWebOrdenadoSinOcultas()
    {
      string LHtml = new TmspMenuConsultasHTML().GetMenu(MenuDelUsuario());
      // The expected list holds ten pages, and the moved Ventas de un período item is last, with
      // id Consulta9 and the í written as &#237;.
      Assert.Equal(new[] { "TmspPageConsVentasAnio", "TmspPageConsInvValor", "TmspPageConsInvValorAnio", "TmspPageConsCxCCartera",
        "TmspPageConsComprasPeriodo", "TmspPageConsComprasAnio", "TmspPageConsComprasMayores", "TmspPageConsCxPAnalisis",
        "TmspPageConsBancosPosicion", "TmspPageConsVentasPeriodo" }, Capturas(LHtml, "<a href=\"(\\w+)\\.aspx\\?consulta=default&retorno=CONS\\d&modo=filtro\""));
      Assert.Contains("id=\"Consulta9\">Ventas de un per&#237;odo</a>", LHtml);
      Assert.DoesNotContain("Mayores ventas", LHtml);
    }

    [Fact]
    public void MenuPredefinidoMovilOrdenadoSinOcultas()
    {
      string LHtml = new TmspBuilderMenuConsPredisMobile().GetMenu(MenuDelUsuario());
      Assert.Equal(new[] { "VentasAnio", "InventarioActual", "InventarioAnio", "CxCCartera", "ComprasPeriodo", "ComprasAnio",
        "ComprasMayores", "CxpAnalisis", "BancosPosicion", "VentasPeriodo" },
        Capturas(LHtml, "data-url-consulta=\"\\.\\./(\\w+)/ActionParametros\\?consulta=default&tipoconsulta=todos\""));
      // The mobile menu is expected to open with the anchor PREDIS0.
      Assert.StartsWith("<div class=\"ItemMenuCons\"><a name=\"PREDIS0\"></a>", LHtml);
      Assert.DoesNotContain("Mayores ventas", LHtml);
    }

    [Fact]
    public void TipoDeConsultaDesconocidoEsError()
    {
      // A single visible item whose type has no page is enough to make both builders throw.
      var LMenu = new TmspMenuConsultas { ListaMenuConsultas = new List<TmspMenuConsultasItem>
        { new TmspMenuConsultasItem { Tipo = "MspVentas.TmspConsVentasDiarias", Descripcion = "Diarias", Visible = true } } };
      Assert.Contains("MspVentas.TmspConsVentasDiarias", Assert.Throws<TmspException>(() => new TmspMenuConsultasHTML().GetMenu(LMenu)).Message);
      Assert.Contains("MspVentas.TmspConsVentasDiarias", Assert.Throws<TmspException>(() => new TmspBuilderMenuConsPredisMobile().GetMenu(LMenu)).Message);
    }

    [Fact]
    public void MenuFavoritasWebPorDescripcion()
    {
      string LHtml = new TpelvoMexHTMLFavoritas().GetMenu(Favoritas());
      // The predefined favorite links to the page for its type, with its GUID as consulta. The
      // report favorite, of type PelvoMex.TmspReporteNG, links to the personalized-report page
      // with its parent key URL-encoded (spaces as +) and its GUID as idfav. The FAV number
      // follows sorted position, not list position.
      Assert.Equal(new[] { "TmspPageConsVentasAnio.aspx?consulta=" + cGuidPredefinida + "&modo=consulta&retorno=FAV0",
        "TmspPageReportesPers.aspx?consulta=Ventas+por+cliente&idfav=" + cGuidReporte + "&modo=consulta&retorno=FAV1" },
        Capturas(LHtml, "<a href=\"([^\"]+)\""));
      Assert.Contains(">A&#241;o &amp; mes</a>", LHtml);
      // An empty favorites list gives an empty string, with no menu wrapper at all.
      Assert.Equal(string.Empty, new TpelvoMexHTMLFavoritas().GetMenu(new TpelvoMexFavoritas { ListaConsultasFavoritas = new List<TpelvoMexItemFavoritas>() }));
    }

    [Fact]
    public void MenuFavoritasMovilPorDescripcion()
    {
      string LHtml = new TmspBuilderMenuFavoritasMobile().GetMenu(Favoritas());
      Assert.Equal(new[] { "../VentasAnio/ActionMostrarConsultaFavorita?consulta=" + cGuidPredefinida + "&tipoconsulta=todos",
        "../ReportesPers/ActionMostrarConsultaFavorita?consulta=Ventas+por+cliente&idfav=" + cGuidReporte },
        Capturas(LHtml, "data-url-consulta=\"([^\"]+)\""));
      Assert.Equal(new[] { "FAV0", "FAV1" }, Capturas(LHtml, "data-anchor-retorno=\"(\\w+)\""));
      // The mobile builder also returns an empty string when ListaConsultasFavoritas was never
      // set.
      Assert.Equal(string.Empty, new TmspBuilderMenuFavoritasMobile().GetMenu(new TpelvoMexFavoritas()));
    }

    [Fact]
    public void MenuReportesPersonalizadosOrdenadoYCodificado()
    {
      // The names are passed unsorted and include an accent and an ampersand, so ordering and both
      // encodings are tested at once.
      string LHtmlWeb = new TmspBuilderMenuReportesPers().GetMenuReportesPers(new List<string> { "Zonas", "Análisis & ventas" });
      // URL encoding is UTF-8: á becomes %c3%a1, & becomes %26 and a space becomes +. The PERS
      // numbers follow sorted order.
      Assert.Equal(new[] { "TmspPageReportesPers.aspx?consulta=An%c3%a1lisis+%26+ventas&retorno=PERS0", "TmspPageReportesPers.aspx?consulta=Zonas&retorno=PERS1" },
        Capturas(LHtmlWeb, "<a href=\"([^\"]+)\""));
      string LHtmlMovil = new TmspBuilderMenuReportesPersMobile().GetMenuReportesPers(new List<string> { "Zonas", "Análisis & ventas" });
      Assert.Equal(new[] { "../ReportesPers/ActionParametros?consulta=An%c3%a1lisis+%26+ventas", "../ReportesPers/ActionParametros?consulta=Zonas" },
        Capturas(LHtmlMovil, "data-url-consulta=\"([^\"]+)\""));
      Assert.Contains(">An&#225;lisis &amp; ventas</a>", LHtmlMovil);
      // In the web menu the same report is expected twice: once as an entry with id Favorita0 and
      // once with class Deshabilitado.
      Assert.Contains("id=\"Favorita0\">An&#225;lisis &amp; ventas</a>", LHtmlWeb);
      Assert.Contains("class=\"Deshabilitado\">An&#225;lisis &amp; ventas</a>", LHtmlWeb);
    }
  }
}
