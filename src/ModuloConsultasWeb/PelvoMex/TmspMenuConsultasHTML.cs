/*
 * Turns a TmspMenuConsultas into an HTML fragment with one block per visible item, ordered by
 * Posicion. Each block holds an empty anchor, an active link to the query page, and a second copy
 * of the text styled as disabled. Clicking the link runs inline script that hides the link and
 * shows the disabled copy. The page address comes from TmspFactoryPagesConsulta, based on the
 * item's Tipo.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PelvoMex
{
    /// <summary>
    /// Método que se utiliza para crear una tabla HTML en base al objeto del SubMenú de Consultas
    /// </summary>
    public class TmspMenuConsultasHTML
    {
        public string GetMenu(TmspMenuConsultas AMenuConsultas)
        {
            // The sort below works in place, so the caller's ListaMenuConsultas is left reordered
            // after this call.
            List<TmspMenuConsultasItem> lListaOrdenada = AMenuConsultas.ListaMenuConsultas;

            if (lListaOrdenada == null)
            {
                // A null list yields an empty string. An empty list also ends up as an empty
                // string, because the loop appends nothing.
                return string.Empty;
            }

            // List.Sort is not stable, so two items that share a Posicion may come out in either
            // order.
            lListaOrdenada.Sort(delegate(TmspMenuConsultasItem AConsulta1, TmspMenuConsultasItem AConsulta2)
            {
                return AConsulta1.Posicion.CompareTo(AConsulta2.Posicion);
            });

            StringBuilder lTablaHTMLConsultas = new StringBuilder();

            // Counts only the items that are emitted. Hidden items take no number, so ids run
            // without gaps: with the item at position 1 hidden, the item at position 2 gets CONS1
            // and Consulta1.
            int lAuxId = 0;

            TmspFactoryPagesConsulta lFactoryPagesConsulta = new TmspFactoryPagesConsulta();
            foreach (var lConsultaItem in lListaOrdenada)
            {
                if (!lConsultaItem.Visible)
                {
                    continue;
                }

                lTablaHTMLConsultas.Append("<div class=\"MarginTop\">");
                // The retorno parameter added below repeats this anchor's id, CONS plus the
                // counter.
                lTablaHTMLConsultas.Append("<a id=\"" + "CONS" + lAuxId.ToString(System.Globalization.CultureInfo.CurrentCulture) + "\"></a>");
                lTablaHTMLConsultas.Append("<a href=\"");
                lTablaHTMLConsultas.Append(lFactoryPagesConsulta.GetNombrePagina(lConsultaItem.Tipo));
                lTablaHTMLConsultas.Append("?consulta=default");
                lTablaHTMLConsultas.Append("&retorno=" + "CONS" + lAuxId.ToString(System.Globalization.CultureInfo.CurrentCulture));
                lTablaHTMLConsultas.Append("&modo=filtro\"");
                lTablaHTMLConsultas.Append(" onclick=\"");
                // The script hides the active link and shows its disabled twin, so the ids
                // Consulta{n} and Consulta{n}Deshab must stay paired.
                lTablaHTMLConsultas.Append("document.getElementById('" + "Consulta" + lAuxId.ToString(System.Globalization.CultureInfo.CurrentCulture) + "').style.display = 'none';");
                lTablaHTMLConsultas.Append("document.getElementById('" + "Consulta" + lAuxId.ToString(System.Globalization.CultureInfo.CurrentCulture) + "Deshab').style.display = 'inline';");
                lTablaHTMLConsultas.Append("\"");
                lTablaHTMLConsultas.Append(" id=\"");
                lTablaHTMLConsultas.Append("Consulta" + lAuxId.ToString(System.Globalization.CultureInfo.CurrentCulture) + "\"");
                lTablaHTMLConsultas.Append(">");
                // Descripcion is HTML-encoded before it is written, both here and in the disabled
                // copy.
                lTablaHTMLConsultas.Append(System.Web.HttpUtility.HtmlEncode(lConsultaItem.Descripcion));
                lTablaHTMLConsultas.AppendLine("</a>");
                lTablaHTMLConsultas.Append("<a id=\"");
                lTablaHTMLConsultas.Append("Consulta" + lAuxId.ToString(System.Globalization.CultureInfo.CurrentCulture) + "Deshab\"");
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
