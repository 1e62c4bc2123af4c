/*
 * Builds the HTML fragment for the favourites menu. The favourites are sorted by description under
 * the current culture. Each one becomes a div holding an anchor FAVn and a link whose
 * data-url-consulta opens the favourite's page action. The query string depends on whether the
 * favourite is of type PelvoMex.TmspReporteNG. A null or empty list yields an empty string.
 */
using System.Collections.Generic;
using System.Text;
using System;

namespace PelvoMex.Mobile
{
  public class TmspBuilderMenuFavoritasMobile : ImspBuilderMenuFavoritas
  {
    public string GetMenu(TpelvoMexFavoritas AConsultasFavoritas)
    {
      List<TpelvoMexItemFavoritas> LListaFavoritos = AConsultasFavoritas.ListaConsultasFavoritas;
      if (LListaFavoritos == null || LListaFavoritos.Count <= 0)
      {
        return string.Empty;
      }
      // Sorts the caller's list in place, so ListaConsultasFavoritas stays in description order
      // after the call.
      LListaFavoritos.Sort(delegate(TpelvoMexItemFavoritas AConsulta1, TpelvoMexItemFavoritas AConsulta2)
       { return String.Compare(AConsulta1.Descripcion, AConsulta2.Descripcion, StringComparison.CurrentCulture); }
      );
      StringBuilder LstrbHtml = new System.Text.StringBuilder();
      int LintIndice = 0;

      TmspFactoryPagesConsultaMobile LpgeConsultaMobileFactory = new TmspFactoryPagesConsultaMobile();
      foreach (TpelvoMexItemFavoritas LItemMenu in LListaFavoritos)
      {
        LstrbHtml.Append("<div class=\"ItemMenuCons\">");
        LstrbHtml.Append("<a name=\"FAV" + LintIndice.ToString(System.Globalization.CultureInfo.CurrentCulture) + "\"></a>");
        LstrbHtml.Append("<a href=\"#\" data-url-consulta=\"../" + LpgeConsultaMobileFactory.GetNombrePagina(LItemMenu.Tipo) + "/ActionMostrarConsultaFavorita");
          
        if (LItemMenu.Tipo == "PelvoMex.TmspReporteNG") 
        {
          LstrbHtml.Append("?consulta=" + System.Web.HttpUtility.UrlEncode(LItemMenu.LlavePadre));
					LstrbHtml.Append("&idfav=" + LItemMenu.GUID.ToString());
        }
        else
        {
					LstrbHtml.Append("?consulta=" + LItemMenu.GUID.ToString() + "&tipoconsulta=todos");
        }
        LstrbHtml.Append("\"");
        LstrbHtml.Append(" data-anchor-retorno=\"" + "FAV" + LintIndice.ToString(System.Globalization.CultureInfo.CurrentCulture) + "\"");
        LstrbHtml.Append(" >");
				LstrbHtml.Append(System.Web.HttpUtility.HtmlEncode(LItemMenu.Descripcion));
        // AppendLine puts a line break after each closing tag, so each favourite ends on its own
        // line in the output.
        LstrbHtml.AppendLine("</a>");
        LstrbHtml.AppendLine("</div>");
        // No item is filtered here, so anchors run FAV0 to FAV(n-1) in sorted order.
        LintIndice++;
      }
      return LstrbHtml.ToString();
   }
  }
}
