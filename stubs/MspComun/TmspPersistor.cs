// Réplica mínima del marco común del fabricante (MspComun), que no se puede obtener:
// los persistores (base, valor serializado en el registry y opciones del sistema).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace MspComun
{
  public abstract class TmspPersistor
  {
    protected TmspSesionBD FSesionBD;

    public abstract void Guardar();

    public abstract void Eliminar();

    public abstract void Recuperar();

    public virtual void Recuperar(int AElementoId)
    {
      throw new TmspException("Este persistor no recupera elementos por su identificador.", 0, GetType().Name + ".Recuperar");
    }
  }

  // Guarda un objeto serializado (XmlSerializer) como un valor del registry, con ValorRegistry como su texto.
  public class TmspPersValorSerializado
  {
    private readonly TmspSesionBD FSesionBD;

    public TmspPersValorSerializado(TmspSesionBD ASesionBD)
    {
      FSesionBD = ASesionBD;
    }

    public string LlaveRegistry { get; set; }

    public string NombreValorRegistry { get; set; }

    public string ValorRegistry { get; set; }

    public void Guardar<T>(T AObjeto)
    {
      var LEscritor = new StringWriter(CultureInfo.InvariantCulture);
      new XmlSerializer(typeof(T)).Serialize(LEscritor, AObjeto);
      FSesionBD.ValoresDeLlave(LlaveRegistry, true)[NombreValorRegistry] =
        new TmspValorRegistry { Texto = ValorRegistry ?? string.Empty, Cuerpo = LEscritor.ToString() };
    }

    public T Recuperar<T>()
    {
      Dictionary<string, TmspValorRegistry> LValores = FSesionBD.ValoresDeLlave(LlaveRegistry, false);
      TmspValorRegistry LValor;
      if (LValores == null || !LValores.TryGetValue(NombreValorRegistry, out LValor) || string.IsNullOrEmpty(LValor.Cuerpo))
      {
        return default(T);
      }
      return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(LValor.Cuerpo));
    }

    public void Eliminar()
    {
      Dictionary<string, TmspValorRegistry> LValores = FSesionBD.ValoresDeLlave(LlaveRegistry, false);
      if (LValores != null)
      {
        LValores.Remove(NombreValorRegistry);
      }
    }
  }

  // Una opción del sistema: el texto de un valor del registry de la sesión "Config".
  public class TmspOpcion
  {
    public TmspOpcion(string ALlave, string ANombre)
    {
      Llave = ALlave;
      Nombre = ANombre;
    }

    public string Llave { get; private set; }

    public string Nombre { get; private set; }

    public string ValorString { get; set; }

    public static decimal OpcStrToDecimal(string AValor)
    {
      decimal LValor;
      return decimal.TryParse(AValor, NumberStyles.Any, CultureInfo.CurrentCulture, out LValor) ? LValor : 0;
    }
  }

  public class TmspPersistorOpcion
  {
    public void Recuperar(TmspOpcion AOpcion)
    {
      var LRegistry = new TmspRegistry(TmspStrgyVarGlobales.GetInstancia().GetSesion("Config"));
      LRegistry.OpenKey(AOpcion.Llave, false);
      AOpcion.ValorString = LRegistry.ReadString(AOpcion.Nombre);
    }
  }
}
