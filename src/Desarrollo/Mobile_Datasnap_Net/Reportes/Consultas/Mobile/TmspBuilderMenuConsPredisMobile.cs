/*
 * Builds the HTML fragment for the predefined-query menu. The items are sorted by Posicion and
 * hidden ones are skipped. Each visible item becomes a div holding a named anchor and a link. The
 * link's data attributes carry the query page URL and the anchor name to scroll back to. A null
 * list yields an empty string.
 */
using System.Collections.Generic;
using System.Text;
using System;

namespace PelvoMex.Mobile
{
  public class TmspBuilderMenuConsPredisMobile : ImspBuilderMenuConsPredis
  {
    public string GetMenu(TmspMenuConsultas AMenuConsultas)
    {
      List<TmspMenuConsultasItem> LListaMenu = AMenuConsultas.ListaMenuConsultas;
      if (LListaMenu == null)
      {
				return string.Empty;
      }
      // Sorts the caller's list in place, so ListaMenuConsultas keeps the new order afterwards;
      // List.Sort is unstable, so items with equal Posicion may come out in any order.
      LListaMenu.Sort(delegate(TmspMenuConsultasItem AConsulta1, TmspMenuConsultasItem AConsulta2)
       { return AConsulta1.Posicion.CompareTo(AConsulta2.Posicion); }
      );
      StringBuilder LstrbHtml = new System.Text.StringBuilder();
      int LintIndice = 0;

      TmspFactoryPagesConsultaMobile LpgeConsultaMobileFactory = new TmspFactoryPagesConsultaMobile();


      foreach (TmspMenuConsultasItem LItemMenu in LListaMenu)
      {
        if (LItemMenu.Visible)
        {
          LstrbHtml.Append("<div class=\"ItemMenuCons\">");
          LstrbHtml.Append("<a name=\"PREDIS" + LintIndice.ToString(System.Globalization.CultureInfo.CurrentCulture) + "\"></a>");
					LstrbHtml.Append("<a href=\"#\" data-url-consulta=\"../" + LpgeConsultaMobileFactory.GetNombrePagina(LItemMenu.Tipo) + "/ActionParametros?consulta=default&tipoconsulta=todos\"");
					LstrbHtml.Append(" data-anchor-retorno=\"" + "PREDIS" + LintIndice.ToString(System.Globalization.CultureInfo.CurrentCulture) + "\"");
					LstrbHtml.Append(" >");
          // Encoding makes any markup in the description show as text inside the link.
          LstrbHtml.Append(System.Web.HttpUtility.HtmlEncode(LItemMenu.Descripcion));
          LstrbHtml.Append("</a>");
          LstrbHtml.Append("</div>");
        }
        // Counts hidden items too, so anchors follow sorted position; if the item at index 1 is
        // hidden, the visible anchors are PREDIS0 and PREDIS2.
        LintIndice++;
      }
      return LstrbHtml.ToString();
    }
 }
}
