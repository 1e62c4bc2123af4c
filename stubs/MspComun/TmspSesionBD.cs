// Réplica mínima del marco común del fabricante (MspComun), que no se puede obtener: la sesión de base de datos.
// Es una base en memoria: el registry del sistema (llaves con valores que tienen texto y cuerpo serializado),
// los catálogos de la empresa como DataTables y la versión de su estructura (la fija el sitio; por omisión, la del programa).
using System;
using System.Collections.Generic;
using System.Data;

namespace MspComun
{
  public static class TmspCommon
  {
    public enum TmspTransactionType
    {
      ReadOnly, ReadWrite
    }
  }

  internal class TmspValorRegistry
  {
    public string Texto { get; set; }

    public string Cuerpo { get; set; }
  }

  public class TmspSesionBD
  {
    private readonly Dictionary<string, Dictionary<string, TmspValorRegistry>> FRegistry =
      new Dictionary<string, Dictionary<string, TmspValorRegistry>>(StringComparer.OrdinalIgnoreCase);
    private object FDuenoTransaccion;

    public TmspSesionBD(string ANombre)
    {
      Nombre = ANombre;
      Version = TmspVersionesSis.VersionCW();
      Catalogos = new DataSet(ANombre);
    }

    public string Nombre { get; private set; }

    public string Version { get; set; }

    public DataSet Catalogos { get; private set; }

    public TmspCommon.TmspTransactionType TipoTransaccion { get; private set; }

    internal IEnumerable<string> Llaves
    {
      get { return FRegistry.Keys; }
    }

    public void SetTransactionType(TmspCommon.TmspTransactionType ATipo, bool AAutoCommit)
    {
      TipoTransaccion = ATipo;
    }

    public void StartTransaction(object ADueno)
    {
      if (FDuenoTransaccion != null)
      {
        throw new TmspException("La sesión " + Nombre + " ya tiene una transacción iniciada.", 0, "TmspSesionBD.StartTransaction");
      }
      FDuenoTransaccion = ADueno;
    }

    public void CommitTransaction(object ADueno)
    {
      if (FDuenoTransaccion != ADueno)
      {
        throw new TmspException("La sesión " + Nombre + " no tiene una transacción iniciada por este objeto.", 0, "TmspSesionBD.CommitTransaction");
      }
      FDuenoTransaccion = null;
    }

    // Valores de una llave del registry (ruta como \W2\SYSDBA\Consultas); al crearla se crean también las llaves que la contienen.
    internal Dictionary<string, TmspValorRegistry> ValoresDeLlave(string ALlave, bool ACrear)
    {
      string LLlave = ALlave.TrimEnd('\\');
      Dictionary<string, TmspValorRegistry> LValores;
      if (!FRegistry.TryGetValue(LLlave, out LValores) && ACrear)
      {
        if (LLlave.LastIndexOf('\\') > 0)
        {
          ValoresDeLlave(LLlave.Substring(0, LLlave.LastIndexOf('\\')), true);
        }
        LValores = new Dictionary<string, TmspValorRegistry>(StringComparer.OrdinalIgnoreCase);
        FRegistry.Add(LLlave, LValores);
      }
      return LValores;
    }
  }
}
