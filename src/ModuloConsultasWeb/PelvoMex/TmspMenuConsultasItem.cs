namespace PelvoMex
{
    /// <summary>
    /// Item que se puede agregar al SubMenú de Consultas.
    /// </summary>
    public class TmspMenuConsultasItem
    {
        public string Tipo
        {
            get;
            set;
        }

        public string Descripcion
        {
            get;
            set;
        }

        public bool Visible
        {
            get;
            set;
        }

        public int Posicion
        {
            get;
            set;
        }
    }
}
