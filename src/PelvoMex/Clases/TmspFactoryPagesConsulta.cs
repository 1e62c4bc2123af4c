/*
 * Maps the fully qualified name of a consultation class to the .aspx page that displays it, using
 * a fixed switch table; any name not in the table raises TmspException instead of returning a
 * page.
 */
using MspComun;

namespace PelvoMex
{
    /// <summary>
    /// Clase utilizada para obtener el nombre correcto de la página a desplegar en cda menú Reportes.
    /// </summary>
    public class TmspFactoryPagesConsulta
    {
        /// <summary>
        /// Obtiene el nombre de la Página a desplegar asociada a una clase de reporte determinada.
        /// </summary>
        /// <param name="ATipoConsulta">Clase de reporte.</param>
        /// <returns>Nombre de la página del reporte en cuestión.</returns>
        public string GetNombrePagina(string ATipoConsulta)
        {
            string lNombrePagina;
            // Matching is exact and case-sensitive, so "MspCxc.TmspConsCxCCartera" yields
            // "TmspPageConsCxCCartera.aspx" while "MspCxC.TmspConsCxCCartera" falls to the
            // default.
            switch (ATipoConsulta)
            {
                // Adding a report means adding a case here with the class name exactly as callers
                // pass it.
                case "MspVentas.TmspConsVentasPorPeriodo":
                    lNombrePagina = "TmspPageConsVentasPeriodo.aspx";
                    break;
                case "MspVentas.TmspConsVentasAnio":
                    lNombrePagina = "TmspPageConsVentasAnio.aspx";
                    break;
                case "MspVentas.TmspConsVentasMayores":
                    lNombrePagina = "TmspPageConsVentasMayores.aspx";
                    break;
                case "MspInventarios.TmspConsInvValor":
                    lNombrePagina = "TmspPageConsInvValor.aspx";
                    break;
                case "MspInventarios.TmspConsInvValorAnio":
                    lNombrePagina = "TmspPageConsInvValorAnio.aspx";
                    break;
                case "MspCxc.TmspConsCxCCartera":
                    lNombrePagina = "TmspPageConsCxCCartera.aspx";
                    break;
                case "MspCxp.TmspConsCxPAnalisis":
                    lNombrePagina = "TmspPageConsCxPAnalisis.aspx";
                    break;
                case "MspBancos.TmspConsBancosPosicion":
                    lNombrePagina = "TmspPageConsBancosPosicion.aspx";
                    break;
                case "MspCompras.TmspConsComprasPeriodo":
                    lNombrePagina = "TmspPageConsComprasPeriodo.aspx";
                    break;
                case "MspCompras.TmspConsComprasAnio":
                    lNombrePagina = "TmspPageConsComprasAnio.aspx";
                    break;
                case "MspCompras.TmspConsComprasMayores":
                    lNombrePagina = "TmspPageConsComprasMayores.aspx";
                    break;
                // This entry breaks the pattern of the others: its page name is not built from the
                // class name.
                case "PelvoMex.TmspReporteNG":
                    lNombrePagina = "TmspPageReportesPers.aspx";
                    break;
                // Unknown names, including null, throw here, and the message carries the requested
                // name so the failing lookup can be identified.
                default:
                    throw new TmspException("No existe el tipo de consulta: " + ATipoConsulta, 0, "TmspFactoryPagesConsulta");
            }
            // Reached only through a case that assigned a literal page name, so the returned value
            // is never null or empty.
            return lNombrePagina;
        }
    }
}
