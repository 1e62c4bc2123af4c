using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using MspComun;
using Xunit;

// Las variables globales y el contexto de la petición son del proceso: las pruebas no corren en paralelo.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelvoMex.Tests
{
  // La parte del sitio: el sistema, el usuario firmado y la petición con su sesión.
  internal static class TmspSitioPrueba
  {
    /// <summary>
    /// Replaces the user on each call, so no privileges carry over between tests; the version test
    /// expects "W2" in its message.
    /// </summary>
    public static void Firmar(string AUsuario, params string[] APrivilegios)
    {
      TmspStrgyVarGlobales.GetInstancia().Sistema = "W2";
      TmspStrgyVarGlobales.GetInstancia().Usuario = new TmspBoUsuario { Nombre = AUsuario };
      TmspStrgyVarGlobales.GetInstancia().Usuario.Privilegios.AddRange(APrivilegios);
    }

    // Regresa la carpeta física de la aplicación, con el programa de exportación en exe/ y la carpeta Temporal/.
    public static string IniciarPeticion()
    {
      string LCarpeta = Path.Combine(Path.GetTempPath(), "PelvoMexSitio") + Path.DirectorySeparatorChar;
      Directory.CreateDirectory(Path.Combine(LCarpeta, "exe"));
      Directory.CreateDirectory(Path.Combine(LCarpeta, "Temporal"));
      // Overwrites the copy, since every test calls this on the same folder.
      File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LibReportesExport.exe"), Path.Combine(LCarpeta, "exe", "LibReportesExport.exe"), true);
      // Points the runtime's application root at this folder so path lookups resolve there without
      // a host.
      Thread.GetDomain().SetData(".appPath", LCarpeta);
      Thread.GetDomain().SetData(".appVPath", "/");
      var LContexto = new HttpContext(new SimpleWorkerRequest("/", LCarpeta, "Default.aspx", string.Empty, new StringWriter()));
      SessionStateUtility.AddHttpSessionStateToContext(LContexto, new HttpSessionStateContainer("PRUEBA", new SessionStateItemCollection(),
        new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
      HttpContext.Current = LContexto;
      return LCarpeta;
    }
  }
}
