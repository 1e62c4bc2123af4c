/*
 * Builds the mobile HTML menu for a list of report names. After sorting, each name becomes a div
 * with a named anchor PERSn and a link whose data attributes carry the ReportesPers parameters URL
 * and that anchor as the return point.
 */
using System.Collections.Generic;
using System.Text;
using System;

namespace PelvoMex.Mobile
{
  public class TmspBuilderMenuReportesPersMobile : ImspBuilderMenuReportesPers
  {
    public string GetMenuReportesPers(List<string> AListaReportes)
    {
      StringBuilder LstrbHtml = new System.Text.StringBuilder();
      int LintIndice = 0;
      // Sorts the caller's list in place, so n follows the sorted position and the caller sees the
      // new order.
      AListaReportes.Sort();

      foreach (string Lreporte in AListaReportes)
      {
        LstrbHtml.Append("<div class=\"ItemMenuCons\">");
        LstrbHtml.Append("<a name=\"PERS" + LintIndice.ToString(System.Globalization.CultureInfo.CurrentCulture) + "\"></a>");
        LstrbHtml.Append("<a href=\"#\" data-url-consulta=\"../" + "ReportesPers" + "/ActionParametros?consulta=" + System.Web.HttpUtility.UrlEncode(Lreporte) + "\"");
        LstrbHtml.Append(" data-anchor-retorno=\"" + "PERS" + LintIndice.ToString(System.Globalization.CultureInfo.CurrentCulture) + "\"");
        LstrbHtml.Append(" >");
        LstrbHtml.Append(System.Web.HttpUtility.HtmlEncode(Lreporte));
        LstrbHtml.Append("</a>");
        LstrbHtml.Append("</div>");
        LintIndice++;
      }
      return LstrbHtml.ToString();
   }
  }
}
