/*
 * Builds an HTML fragment with one entry per custom report name, each linking to the report page
 * with the name in the query string. Every entry has a clickable link and a disabled twin with the
 * same text. Clicking the link hides it and shows the twin. The ids in each entry come from a
 * counter over the sorted names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace PelvoMex
{
    //CLASE QUE CONSTRUYE EL MENÚ DE REPORTES PERSONALIZADOS DE LA CONSULTA DE USUARIO
    public class TmspBuilderMenuReportesPers
    {
        //funciones
        public string GetMenuReportesPers(List<string> AListaReportes)
        {
            // Counter that makes each entry's ids unique: PERSn, ConsperSn and ConsperSnDeshab.
            // Because it runs over the sorted list, the third name alphabetically gets PERS2.
            int LindReporte = 0;
            StringBuilder LHtml = new StringBuilder();

            // Sorts the caller's list in place, so the caller sees the new order after the call.
            // The same set of names always gets the same ids.
            AListaReportes.Sort();
            
            foreach (string LReporte in AListaReportes)
            {
                LHtml.Append("<div class=\"MarginTop\">");

                // Empty anchor that marks this entry's position in the page. Its id is also sent
                // as the retorno parameter, so the report page receives the anchor to return to.
                LHtml.Append("<a id=\"PERS" + LindReporte.ToString() + "\"></a>");

                LHtml.Append("<a href=\"TmspPageReportesPers.aspx?consulta=");
                // UrlEncode stops names containing &, = or spaces from breaking the query string.
                // HtmlEncode below does the same for the visible text.
                LHtml.Append(HttpUtility.UrlEncode(LReporte));
                LHtml.Append("&retorno=PERS" + LindReporte.ToString());
                
                LHtml.Append("\" class=\"EspDer\" ");
                LHtml.Append("id=\"Conspers" + LindReporte.ToString() + "\" ");
                // The inline script swaps the two elements by id: it hides this link and shows its
                // ConsperSnDeshab twin.
                LHtml.Append("onclick=\"");
                LHtml.Append("document.getElementById('Conspers" + LindReporte.ToString() + "').style.display = 'none';");
                LHtml.Append("document.getElementById('Conspers" + LindReporte.ToString() + "Deshab').style.display = 'inline';");
                LHtml.Append('"');
                LHtml.Append(" id=\"");
                LHtml.Append("Favorita" + LindReporte.ToString() + "\"");
                LHtml.Append(">");
                LHtml.Append(HttpUtility.HtmlEncode(LReporte));
                LHtml.AppendLine("</a>");

                // Twin shown by the onclick above. It has no href, so clicking it does nothing.
                LHtml.Append("<a id=\"");
                LHtml.Append("Conspers" + LindReporte.ToString() + "Deshab\"");
                LHtml.Append(" class=\"Deshabilitado\"");
                LHtml.Append(">");
                LHtml.Append(HttpUtility.HtmlEncode(LReporte));
                LHtml.AppendLine("</a>");
                LHtml.Append("</div>");

                LindReporte++;
            }
            return LHtml.ToString();
        }
        //procedimientos
    }
}
