/*
 * Holds one saved favorite: its GUID, description, type string and LlavePadre. The favorites menu
 * reads LlavePadre only for TmspReporteNG items.
 */
using System;

namespace PelvoMex
{
    public class TpelvoMexItemFavoritas
    {
        public Guid GUID
        {
            get;
            set;
        }
        
        public string Descripcion
        {
            get;
            set;
        }

        public string Tipo
        {
            get;
            set;
        }

        public string LlavePadre
        {
            get;
            set;
        }
    }
}
