// Réplica mínima del marco común del fabricante (MspComun), que no se puede obtener:
// lo que usa la validación del login de un módulo (versiones y privilegios).
namespace MspComun
{
  public interface ImspValLogin
  {
    void EjecutarValidacion();
  }

  public static class TmspVersionesSis
  {
    // La versión del programa: la de este ensamblado.
    public static string VersionCW()
    {
      return typeof(TmspVersionesSis).Assembly.GetName().Version.ToString();
    }
  }

  public class TmspCtrlVersionesMsp
  {
    // AModo y ASesionMetadatos no intervienen en esta réplica: se compara la versión de la sesión con la del programa.
    public void ChecaCompatiblidad(string ASistema, string AVersionPrograma, int AModo, TmspSesionBD ASesionMetadatos, TmspSesionBD ASesionBD)
    {
      if (ASesionBD.Version != AVersionPrograma)
      {
        throw new TmspException("La base de datos " + ASesionBD.Nombre + " tiene la versión " + ASesionBD.Version + " y el sistema " + ASistema
          + " requiere la versión " + AVersionPrograma + ".", 0, "TmspCtrlVersionesMsp.ChecaCompatiblidad");
      }
    }
  }

  public static class TmspVerificadorDePrivilegio
  {
    public static bool VerificarPrivilegio(TmspBoUsuario AUsuario, string APrivilegio)
    {
      return AUsuario != null && AUsuario.Privilegios.Contains(APrivilegio);
    }
  }
}
