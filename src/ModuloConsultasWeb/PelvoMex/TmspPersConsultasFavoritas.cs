/*
 * Loads the user's favorite queries from the registry kept in the "Config" database session into a
 * TpelvoMexFavoritas object handed to the constructor. The persistor is read-only, because Guardar
 * and Eliminar always throw. Recuperar walks the key \Sistema\Usuario\Consultas. Each subkey there
 * groups favorites of one query kind, and each value inside it, except the one named "default",
 * becomes one TpelvoMexItemFavoritas. ObtenerTipo turns the subkey name into the type name stored
 * in each item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MspComun;

namespace PelvoMex
{
    /// <summary>
    /// Persistencia para las Consultas Favoritas.
    /// </summary>
    public class TmspPersConsultasFavoritas : TmspPersistor
    {
        #region Definición de atributos de la clase

        /// <summary>
        /// Target object shared with the caller; Recuperar replaces its ListaConsultasFavoritas on
        /// every call.
        /// </summary>
        private readonly TpelvoMexFavoritas FConsultasFavoritas;

        #endregion

        #region Metodos

        /// <summary>
        /// Constructor del TmspPersConsultasFavoritas.
        /// </summary>
        public TmspPersConsultasFavoritas(TpelvoMexFavoritas AConsultasFavoritas)
            : base()
        {            
            FConsultasFavoritas = AConsultasFavoritas;
        }

        public override void Guardar()
        {
            // Favorites are only read here, so any attempt to save throws TmspException with code
            // 0.
            throw new TmspException("No existe el guardado para las consultas favoritas.", 0, "TmspPersConsultasFavoritas.Eliminar");
        }

        public override void Eliminar()
        {
            throw new TmspException("No existe la eliminación para las consultas favoritas.", 0, "TmspPersConsultasFavoritas.Eliminar");
        }

        public override void Recuperar()
        {
            string lLlaveRegistryPadre = @"\" + TmspStrgyVarGlobales.GetInstancia().Sistema + @"\" + TmspStrgyVarGlobales.GetInstancia().Usuario.Nombre + @"\Consultas";

            FSesionBD = TmspStrgyVarGlobales.GetInstancia().GetSesion("Config");
            TmspRegistry lRegistry = new TmspRegistry(FSesionBD);

            ArrayList lListaValores = new ArrayList();
            ArrayList lSubLlaves = new ArrayList();

            // A new list is created before anything is read, so earlier results are dropped and
            // the list stays empty when the parent key cannot be opened or has no subkeys.
            FConsultasFavoritas.ListaConsultasFavoritas = new List<TpelvoMexItemFavoritas>();
            // All reads run inside a read-only transaction on the Config session, which is
            // committed after the loop.
            FSesionBD.SetTransactionType(TmspCommon.TmspTransactionType.ReadOnly, false);
            FSesionBD.StartTransaction(this);

            if (lRegistry.OpenKey(lLlaveRegistryPadre, false))
            {
                lRegistry.GetKeyNames(ref lSubLlaves);
                if (lSubLlaves.Count > 0)
                {
                    for (int I = 0; I < lSubLlaves.Count; I++)
                    {
                        // The subkey name selects the type: for example "VentasDelAnio" gives
                        // "MspVentas.TmspConsVentasAnio", and any unlisted name gives
                        // "PelvoMex.TmspReporteNG".
                        string lTipo = ObtenerTipo(lSubLlaves[I].ToString());
                        string lLlaveActual = lLlaveRegistryPadre + @"\" + lSubLlaves[I].ToString();
                        // A subkey that fails to open is skipped without error.
                        if (lRegistry.OpenKey(lLlaveActual, false))
                        {
                            lRegistry.GetValueNames(ref lListaValores);
                            if (lListaValores.Count > 0)
                            {
                                for (int J = 0; J < lListaValores.Count; J++)
                                {
                                    // The value named "default" is not a favorite. Every other
                                    // value name must parse as a Guid, otherwise the Guid
                                    // constructor throws a FormatException that leaves this
                                    // method.
                                    if (lListaValores[J].ToString() != "default")
                                    {
                                        // The value name is the favorite's identity and its string
                                        // data is the description. LlavePadre keeps the raw subkey
                                        // name next to the mapped type.
                                        TpelvoMexItemFavoritas lConsultaFavoritaItem = new TpelvoMexItemFavoritas()
                                        {
                                            Tipo = lTipo,
                                            GUID = new Guid(lListaValores[J].ToString()),
                                            Descripcion = lRegistry.ReadString(lListaValores[J].ToString()),
                                            LlavePadre = lSubLlaves[I].ToString()
                                        };

                                        FConsultasFavoritas.ListaConsultasFavoritas.Add(lConsultaFavoritaItem);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            FSesionBD.CommitTransaction(this);
        }

        /// <summary>
        /// Maps a subkey name to a fully qualified type name by exact, case-sensitive match; eleven
        /// names are listed and every other name falls back to the generic report type.
        /// </summary>
        private string ObtenerTipo(string AConsulta)
        {
            switch (AConsulta)
            {
                case "VentasDeUnPeriodo":
                    return "MspVentas.TmspConsVentasPorPeriodo";
                case "VentasDelAnio":
                    return "MspVentas.TmspConsVentasAnio";
                case "VentasMayores":
                    return "MspVentas.TmspConsVentasMayores";
                case "InvValor":
                    return "MspInventarios.TmspConsInvValor";
                case "InvValorAnio":
                    return "MspInventarios.TmspConsInvValorAnio";
                case "CxCCartera":
                    return "MspCxc.TmspConsCxCCartera";
                case "CxPAnalisis":
                    return "MspCxp.TmspConsCxPAnalisis";
                case "BancosPosicion":
                    return "MspBancos.TmspConsBancosPosicion";
                case "ComprasPeriodo":
                    return "MspCompras.TmspConsComprasPeriodo";
                case "ComprasAnio":
                    return "MspCompras.TmspConsComprasAnio";
                case "ComprasMayores":
                    return "MspCompras.TmspConsComprasMayores";
                default:
                    return "PelvoMex.TmspReporteNG";
            }
        }

        #endregion
    }
}
