/*
 * Turns a TpelvoMexFavoritas into an HTML fragment with one block per saved favorite, sorted by
 * description. Each block has an empty FAV anchor, an active link to the query page that
 * TmspFactoryPagesConsulta picks from the item's Tipo, and a disabled copy of the text that inline
 * script shows on click. Items of type PelvoMex.TmspReporteNG link with LlavePadre as the query
 * and the GUID as a separate idfav parameter. All other items use the GUID as the query.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PelvoMex
{
    /// <summary>
    /// Método que se utiliza para crear una tabla HTML en base al objeto de Consultas Favoritas
    /// </summary>
    public class TpelvoMexHTMLFavoritas
    {
        public string GetMenu(TpelvoMexFavoritas AConsultasFavoritas)
        {
            // The sort below works in place on the caller's list.
            List<TpelvoMexItemFavoritas> lListaOrdenada = AConsultasFavoritas.ListaConsultasFavoritas;

            // A null or empty list returns an empty string.
            if (lListaOrdenada == null || lListaOrdenada.Count <= 0)
            {
                return string.Empty;
            }

            // string.Compare without options compares using the current culture, so the order of
            // descriptions can depend on the server's culture. A null description sorts before any
            // string.
            lListaOrdenada.Sort(delegate(TpelvoMexItemFavoritas AConsulta1, TpelvoMexItemFavoritas AConsulta2)
            {
                return string.Compare(AConsulta1.Descripcion, AConsulta2.Descripcion);
            });

            StringBuilder lTablaHTMLConsultas = new StringBuilder();            

            // Every item is emitted, because unlike the queries menu there is no Visible check
            // here. The FAV and Favorita ids therefore run from 0 to Count-1.
            int lAuxId = 0;

            TmspFactoryPagesConsulta lFactoryPagesConsulta = new TmspFactoryPagesConsulta();
            foreach (var lConsultaItem in lListaOrdenada)
            {
                lTablaHTMLConsultas.Append("<div class=\"MarginTop\">");
                lTablaHTMLConsultas.Append("<a id=\"" + "FAV" + lAuxId.ToString(System.Globalization.CultureInfo.CurrentCulture) + "\"></a>");
                lTablaHTMLConsultas.Append("<a href=\"");
                lTablaHTMLConsultas.Append(lFactoryPagesConsulta.GetNombrePagina(lConsultaItem.Tipo));
                // This is an exact, case-sensitive match on the type string.
                if (lConsultaItem.Tipo == "PelvoMex.TmspReporteNG")
                {
                    // LlavePadre is URL-encoded before it goes into the query string. The GUID is
                    // written in its default hyphenated form.
                    lTablaHTMLConsultas.Append("?consulta=" + System.Web.HttpUtility.UrlEncode(lConsultaItem.LlavePadre));
                    lTablaHTMLConsultas.Append("&idfav=" + lConsultaItem.GUID.ToString());
                }
                else
                {
                    lTablaHTMLConsultas.Append("?consulta=" + lConsultaItem.GUID.ToString());
                }
                // Favorites open with modo=consulta, whereas the queries menu uses modo=filtro.
                lTablaHTMLConsultas.Append("&modo=consulta");
                lTablaHTMLConsultas.Append("&retorno=" + "FAV" + lAuxId.ToString(System.Globalization.CultureInfo.CurrentCulture) + "\"");
                lTablaHTMLConsultas.Append(" onclick=\"");
                lTablaHTMLConsultas.Append("document.getElementById('" + "Favorita" + lAuxId.ToString(System.Globalization.CultureInfo.CurrentCulture) + "').style.display = 'none';");
                lTablaHTMLConsultas.Append("document.getElementById('" + "Favorita" + lAuxId.ToString(System.Globalization.CultureInfo.CurrentCulture) + "Deshab').style.display = 'inline';");
                lTablaHTMLConsultas.Append("\"");                
                lTablaHTMLConsultas.Append(" id=\"");
                lTablaHTMLConsultas.Append("Favorita" + lAuxId.ToString(System.Globalization.CultureInfo.CurrentCulture) + "\"");
                lTablaHTMLConsultas.Append(">");
                lTablaHTMLConsultas.Append(System.Web.HttpUtility.HtmlEncode(lConsultaItem.Descripcion));
                lTablaHTMLConsultas.AppendLine("</a>");
                lTablaHTMLConsultas.Append("<a id=\"");
                lTablaHTMLConsultas.Append("Favorita" + lAuxId.ToString(System.Globalization.CultureInfo.CurrentCulture) + "Deshab\"");
                lTablaHTMLConsultas.Append(" class=\"Deshabilitado\"");
                lTablaHTMLConsultas.Append(">");
                lTablaHTMLConsultas.Append(System.Web.HttpUtility.HtmlEncode(lConsultaItem.Descripcion));
                lTablaHTMLConsultas.AppendLine("</a>");
                lTablaHTMLConsultas.AppendLine("</div>");

                lAuxId += 1;
            }

            return lTablaHTMLConsultas.ToString();
        }
    }
}
