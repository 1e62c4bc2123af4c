/*
 * Saves and loads a TmspMenuConsultas as a serialized value through TmspPersValorSerializado. The
 * value sits under a key built from the current system name and user name, so each user keeps a
 * separate menu. The key is fixed when the object is constructed, so an instance keeps using the
 * user that was current at that moment. Deletion is not offered: Eliminar always throws.
 */
using MspComun;

namespace PelvoMex
{
    /// <summary>
    /// Persistencia del Menú de Consultas.
    /// </summary>
    public class TmspPersMenuConsultas
    {

        #region Definición de atributos de la clase
        private readonly TmspPersValorSerializado FPersValorSerializado;        
        #endregion
               

        #region Métodos

        ///<summary>
        /// Constructor del TmspPersMenuConsultas
        ///</summary>
        public TmspPersMenuConsultas()
        {
            // Reads the Config session and the global system and user values once, from the
            // TmspStrgyVarGlobales instance.
            FPersValorSerializado = new TmspPersValorSerializado(TmspStrgyVarGlobales.GetInstancia().GetSesion("Config"))
            {
                LlaveRegistry = @"\" + TmspStrgyVarGlobales.GetInstancia().Sistema + @"\" + TmspStrgyVarGlobales.GetInstancia().Usuario.Nombre,
                NombreValorRegistry = "MenuConsultas"
            };
        }

        public void Guardar(TmspMenuConsultas AMenuConsultas)
        {
            FPersValorSerializado.Guardar<TmspMenuConsultas>(AMenuConsultas);
        }

        public void Eliminar()
        {
            throw new TmspException("No existe la eliminación para el menú predefinido", 0, "TmspPersMenuConsultas.Eliminar");
        }

        public TmspMenuConsultas Recuperar()
        {
            return FPersValorSerializado.Recuperar<TmspMenuConsultas>();
        }

        #endregion
    }
}
