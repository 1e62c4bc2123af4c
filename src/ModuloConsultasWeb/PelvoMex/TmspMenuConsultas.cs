/*
 * Builds the fixed list of queries for the queries submenu. Each entry pairs a display text with a
 * type string and an ordering position, and every entry is marked visible. The list is filled by
 * CargarTodasConsultas and then handed to TmspMenuConsultasHTML.GetMenu, which sorts it by
 * Posicion and turns each Tipo into a page link. The same object is what TmspPersMenuConsultas
 * saves and loads.
 */
using System.Collections.Generic;

namespace PelvoMex
{
    /// <summary>
    /// Objeto SubMenú de Consultas
    /// </summary>
    public class TmspMenuConsultas
    {
        /// <summary>
        /// Stays null until CargarTodasConsultas runs or a caller assigns it; GetMenu returns an
        /// empty string in that case.
        /// </summary>
        public List<TmspMenuConsultasItem> ListaMenuConsultas
        {
            get;
            set;
        }


        /// <summary>
        /// Replaces any previous list with a new one holding eleven entries, positions 0 through 10
        /// in the order they are added, so calling it again does not duplicate items.
        /// </summary>
        public void CargarTodasConsultas()
        {
            ListaMenuConsultas = new List<TmspMenuConsultasItem>();

            #region Consultas

            // Tipo is not display text: GetMenu passes it to
            // TmspFactoryPagesConsulta.GetNombrePagina to get the page the link points to, so
            // changing it changes the link's target.
            TmspMenuConsultasItem lConsulta = new TmspMenuConsultasItem
            {
                Descripcion = "Ventas de un período",
                Tipo = "MspVentas.TmspConsVentasPorPeriodo",
                Posicion = 0,
                Visible = true
            };
            ListaMenuConsultas.Add(lConsulta);

            // Posicion decides the menu order once GetMenu sorts the list. Here it follows
            // insertion order, so a new entry needs the next free number, or it will be placed
            // among the others by its value.
            lConsulta = new TmspMenuConsultasItem
            {
                Tipo = "MspVentas.TmspConsVentasAnio",
                Descripcion = "Ventas del año",
                Posicion = 1,
                Visible = true
            };
            ListaMenuConsultas.Add(lConsulta);

            lConsulta = new TmspMenuConsultasItem
            {
                Tipo = "MspVentas.TmspConsVentasMayores",
                Descripcion = "Mayores ventas",
                Posicion = 2,
                Visible = true
            };
            ListaMenuConsultas.Add(lConsulta);

            lConsulta = new TmspMenuConsultasItem
            {
                Tipo = "MspInventarios.TmspConsInvValor",
                Descripcion = "Inventario actual",
                Posicion = 3,
                Visible = true
            };
            ListaMenuConsultas.Add(lConsulta);

            lConsulta = new TmspMenuConsultasItem
            {
                Tipo = "MspInventarios.TmspConsInvValorAnio",
                Descripcion = "Inventario en el año",
                Posicion = 4,
                Visible = true
            };
            ListaMenuConsultas.Add(lConsulta);

            lConsulta = new TmspMenuConsultasItem
            {
                Tipo = "MspCxc.TmspConsCxCCartera",
                Descripcion = "Cartera",
                Posicion = 5,
                Visible = true
            };
            ListaMenuConsultas.Add(lConsulta);

            lConsulta = new TmspMenuConsultasItem
            {
                Tipo = "MspCompras.TmspConsComprasPeriodo",
                Descripcion = "Compras de un período",
                Posicion = 6,
                Visible = true
            };
            ListaMenuConsultas.Add(lConsulta);

            lConsulta = new TmspMenuConsultasItem
            {
                Tipo = "MspCompras.TmspConsComprasAnio",
                Descripcion = "Compras del año",
                Posicion = 7,
                Visible = true
            };
            ListaMenuConsultas.Add(lConsulta);

            lConsulta = new TmspMenuConsultasItem
            {
                Tipo = "MspCompras.TmspConsComprasMayores",
                Descripcion = "Mayores compras",
                Posicion = 8,
                Visible = true
            };
            ListaMenuConsultas.Add(lConsulta);

            lConsulta = new TmspMenuConsultasItem
            {
                Tipo = "MspCxp.TmspConsCxPAnalisis",
                Descripcion = "Cuentas por pagar",
                Posicion = 9,
                Visible = true
            };
            ListaMenuConsultas.Add(lConsulta);

            // This is the last entry, at position 10. An entry with Visible set to false would
            // stay in the list but be skipped when the HTML is built.
            lConsulta = new TmspMenuConsultasItem
            {
                Tipo = "MspBancos.TmspConsBancosPosicion",
                Descripcion = "Posición bancaria",
                Posicion = 10,
                Visible = true
            };
            ListaMenuConsultas.Add(lConsulta);
            #endregion 
        }
    }
}
