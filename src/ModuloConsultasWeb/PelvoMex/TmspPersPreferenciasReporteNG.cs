/*
 * Saves, loads and deletes the parameter values of one TmspReporteNG as a serialized list in the
 * Config registry, under a key built from the system, the user and the report's cleaned name. The
 * report's Id picks the registry value: a fixed Guid literal maps to the value "default", and any
 * other Id maps to its own string form, which also holds the favorite's display name. Recuperar
 * only accepts a stored list whose shape matches the report's current parameters. It then replaces
 * those parameters and marks them as coming from the registry.
 */
using System;
using System.Collections.Generic;
using MspComun;

namespace PelvoMex
{
    public class TmspPersPreferenciasReporteNG : TmspPersistor
    {

        private const string cMensajePreferenciasGuardadasInvalidas = "Las preferencias guardadas son inválidas.";
        /// <summary>
        /// Serializer that does the actual registry reads and writes; callers set
        /// NombreValorRegistry on it before each operation.
        /// </summary>
        protected TmspPersValorSerializado FPersValorSerializado;
        
        #region Propiedades
        public TmspReporteNG ReporteNG { get; set; }
        public string LlaveRegistry         
        {
            get
            {
                return @"\" + TmspStrgyVarGlobales.GetInstancia().Sistema + @"\" + TmspStrgyVarGlobales.GetInstancia().Usuario.Nombre + @"\Consultas\" + ReporteNG.NombreSinCaracteresEspeciales;
            }
        }
        #endregion

        #region Constructores
        public TmspPersPreferenciasReporteNG(TmspReporteNG AReporteNG)
        {
            FSesionBD = TmspStrgyVarGlobales.GetInstancia().GetSesion("Config");
            ReporteNG = AReporteNG;
            // LlaveRegistry is evaluated once here, so the serializer keeps the key built from the
            // report's name at construction time.
            FPersValorSerializado = new TmspPersValorSerializado(FSesionBD)
            {
                LlaveRegistry = LlaveRegistry
            };
        }
        #endregion

        #region Métodos
        public override void Recuperar()
        {
            if (ReporteNG == null) { throw new ApplicationException("El objeto de reporte no ha sido asignado. No es posible recuperarlo."); }

            // An empty Id returns early without loading anything, which leaves the report's
            // parameters untouched.
            if (ReporteNG.Id == new Guid("11111111111111111111111111111111"))           { FPersValorSerializado.NombreValorRegistry = "default"; }
            else if (ReporteNG.Id == Guid.Empty) { return; }
            else
            {
                FPersValorSerializado.NombreValorRegistry = ReporteNG.Id.ToString();
                RecuperarNombreFavorita(); //Nombre del Reporte. El nombre del reporte se almacena en el registry junto con los demás parámetros.
            }
            var lListaParams = FPersValorSerializado.Recuperar<List<TmspReporteNGParam>>();
            //Se agrega una identificación que registra si los parámetros han sido recuperados del registry o si se han recuperado de las almacenadas en el reporte.
            ReporteNG.ParametrosRecuperadosDeRegistry = false;
            // ParametrosRecuperadosDeRegistry was cleared just before, so if validation throws the
            // flag stays false and Parametros keeps the report's own values.
            ValidarParametrosRecuperados(lListaParams);
            ReporteNG.Parametros = lListaParams;
            ReporteNG.ParametrosRecuperadosDeRegistry = true;


        }

        public void RecuperarNombreFavorita()
        {
            // The favorite's name is read as an option stored under the same key, with the Id
            // string as its name; any failure, such as a missing value, yields an empty name.
            var lOpcionNombreReporte = new TmspOpcion(LlaveRegistry, ReporteNG.Id.ToString());

            var PersistorOpcion = new TmspPersistorOpcion();
            try
            {
                PersistorOpcion.Recuperar(lOpcionNombreReporte);
                ReporteNG.NombreReporteFavorito = lOpcionNombreReporte.ValorString;
            }
            catch
            {
                ReporteNG.NombreReporteFavorito = String.Empty;
            }
        }

        /// <summary>
        /// Throws TmspException with a distinct code for each mismatch: 4 for a null list and 1 for
        /// a different count. Then, position by position, it uses 2 for parameter type and 3 for
        /// operator.
        /// </summary>
        private void ValidarParametrosRecuperados(List<TmspReporteNGParam> AParametrosRecuperados)
        {
            //Validación de errores
            //Error 4.
            if (AParametrosRecuperados == null) { throw new TmspException(String.Empty, 4, "TmspPersPreferenciasReporteNG.ValidarParametrosRecuperados"); }
            //Error 1.Verificación del número de parámetros recuperados con los del reporte. Si son diferentes ha habido cambios en el reporte
            if (ReporteNG.Parametros.Count != AParametrosRecuperados.Count) { throw new TmspException(cMensajePreferenciasGuardadasInvalidas, 1, "TmspPersPreferenciasReporteNG.ValidarParametrosRecuperados"); }
            //Se comparan la información por orden
            for (int I = 0; I < ReporteNG.Parametros.Count; I++)
            {
                if (ReporteNG.Parametros[I].TipoParam != AParametrosRecuperados[I].TipoParam) { throw new TmspException(cMensajePreferenciasGuardadasInvalidas, 2, "TmspPersPreferenciasReporteNG.ValidarParametrosRecuperados"); }
                if (ReporteNG.Parametros[I].TipoOperador != AParametrosRecuperados[I].TipoOperador) { throw new TmspException(cMensajePreferenciasGuardadasInvalidas, 3, "TmspPersPreferenciasReporteNG.ValidarParametrosRecuperados"); }
                // Modifiers are compared only when either side holds the enum's default value. A
                // default against a non-default modifier fails with code 5, while two different
                // non-default modifiers are accepted.
                if (ReporteNG.Parametros[I].TipoModificador == default(TmspReporteNGParam.TmspReporteNGParamModifier) || AParametrosRecuperados[I].TipoModificador == default(TmspReporteNGParam.TmspReporteNGParamModifier))
                {
                    if (ReporteNG.Parametros[I].TipoModificador != AParametrosRecuperados[I].TipoModificador) { throw new TmspException(cMensajePreferenciasGuardadasInvalidas, 5, "TmspPersPreferenciasReporteNG.ValidarParametrosRecuperados"); }
                }
            }
        }

        public override void Recuperar(int AElementoId)
        {
            throw new ApplicationException("La recuperación con ID no está implementada para este persistor.");
        }

        public override void Guardar()
        {
            // A report without an identity gets a new Guid before saving, so a later Recuperar
            // finds it under that Id.
            if (ReporteNG.Id == Guid.Empty) { ReporteNG.Id = Guid.NewGuid(); }

            if (ReporteNG.Id == new Guid("11111111111111111111111111111111"))
            {
                FPersValorSerializado.NombreValorRegistry = "default";
                FPersValorSerializado.ValorRegistry = String.Empty;
            }
            else
            {
                FPersValorSerializado.NombreValorRegistry = ReporteNG.Id.ToString();
                FPersValorSerializado.ValorRegistry = ReporteNG.NombreReporteFavorito;
            }

            // The current parameter list is serialized under the value name chosen above.
            FPersValorSerializado.Guardar<List<TmspReporteNGParam>>(ReporteNG.Parametros);
        }

        public override void Eliminar()
        {
            FPersValorSerializado.NombreValorRegistry = ReporteNG.Id.ToString();
            FPersValorSerializado.Eliminar();
        }
        #endregion

    }
}
