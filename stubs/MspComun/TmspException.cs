// Réplica mínima del marco común del fabricante (MspComun), que no se puede obtener: la excepción del sistema.
using System;

namespace MspComun
{
  public class TmspException : Exception
  {
    public TmspException(string AMensaje, int ACodigoError, string AOrigen) : base(AMensaje)
    {
      CodigoError = ACodigoError;
      Source = AOrigen;
    }

    public int CodigoError { get; private set; }
  }
}
