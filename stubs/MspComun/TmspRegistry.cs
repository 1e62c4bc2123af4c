// Réplica mínima del marco común del fabricante (MspComun), que no se puede obtener:
// el registry del sistema, guardado en la sesión de base de datos (en memoria).
using System;
using System.Collections;
using System.Collections.Generic;

namespace MspComun
{
  public class TmspRegistry
  {
    private readonly TmspSesionBD FSesionBD;
    private string FLlaveActual;
    private Dictionary<string, TmspValorRegistry> FValores;

    public TmspRegistry(TmspSesionBD ASesionBD)
    {
      FSesionBD = ASesionBD;
    }

    public bool OpenKey(string AKey, bool ACrear)
    {
      FLlaveActual = AKey.TrimEnd('\\');
      FValores = FSesionBD.ValoresDeLlave(AKey, ACrear);
      return FValores != null;
    }

    public void GetKeyNames(ref ArrayList AListaLlaves)
    {
      AListaLlaves.Clear();
      string LPrefijo = FLlaveActual + @"\";
      foreach (string LLlave in FSesionBD.Llaves)
      {
        if (LLlave.StartsWith(LPrefijo, StringComparison.OrdinalIgnoreCase) && LLlave.IndexOf('\\', LPrefijo.Length) < 0)
        {
          AListaLlaves.Add(LLlave.Substring(LPrefijo.Length));
        }
      }
    }

    public void GetValueNames(ref ArrayList AListaValores)
    {
      AListaValores.Clear();
      if (FValores != null)
      {
        AListaValores.AddRange(FValores.Keys);
      }
    }

    public string ReadString(string ANombreValor)
    {
      TmspValorRegistry LValor;
      if (FValores == null || !FValores.TryGetValue(ANombreValor, out LValor))
      {
        throw new TmspException("No existe el valor " + ANombreValor + " en la llave " + FLlaveActual + ".", 0, "TmspRegistry.ReadString");
      }
      return LValor.Texto;
    }
  }
}
