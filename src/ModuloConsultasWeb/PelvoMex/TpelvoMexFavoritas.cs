using System.Collections.Generic;

namespace PelvoMex
{
    /// <summary>
    /// Objeto de Consultas Favoritas
    /// </summary>
    public class TpelvoMexFavoritas
    {
        public List<TpelvoMexItemFavoritas> ListaConsultasFavoritas
        {
            get;
            set;            
        }
    }
}
