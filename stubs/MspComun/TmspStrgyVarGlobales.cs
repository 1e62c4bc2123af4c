// Réplica mínima del marco común del fabricante (MspComun), que no se puede obtener:
// las variables globales del proceso (sistema, usuario firmado y sesiones de base de datos) y el usuario.
using System.Collections.Generic;

namespace MspComun
{
  public class TmspStrgyVarGlobales
  {
    private static readonly TmspStrgyVarGlobales FInstancia = new TmspStrgyVarGlobales();
    private readonly Dictionary<string, TmspSesionBD> FSesiones = new Dictionary<string, TmspSesionBD>();

    public static TmspStrgyVarGlobales GetInstancia()
    {
      return FInstancia;
    }

    public string Sistema { get; set; }

    public TmspBoUsuario Usuario { get; set; }

    public TmspSesionBD GetSesion(string ANombre)
    {
      lock (FSesiones)
      {
        TmspSesionBD LSesion;
        if (!FSesiones.TryGetValue(ANombre, out LSesion))
        {
          LSesion = new TmspSesionBD(ANombre);
          FSesiones.Add(ANombre, LSesion);
        }
        return LSesion;
      }
    }
  }

  public class TmspBoUsuario
  {
    public string Nombre { get; set; }

    // Claves de los privilegios que tiene el usuario (p. ej. "C00": Consultas ejecutivas).
    public List<string> Privilegios { get; } = new List<string>();
  }
}
