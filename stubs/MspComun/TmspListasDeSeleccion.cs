// Réplica mínima de las listas de selección del fabricante (MspComun, MspInventarios, MspCxc, MspCxp y MspBancos), que no se pueden obtener.
// Cada lista lee su catálogo de la sesión "Empresa"; como las reales, pone primero un renglón que no es dato.
using System.Data;

namespace MspComun
{
  public abstract class TmspListaDeSeleccion
  {
    private readonly string FNombreCatalogo;

    protected TmspListaDeSeleccion(string ANombreCatalogo)
    {
      FNombreCatalogo = ANombreCatalogo;
    }

    public DataTable DatosSelector { get; private set; }

    public void ObtenerDatos()
    {
      DataTable LCatalogo = TmspStrgyVarGlobales.GetInstancia().GetSesion("Empresa").Catalogos.Tables[FNombreCatalogo];
      DatosSelector = LCatalogo == null ? new DataTable(FNombreCatalogo) : LCatalogo.Clone();
      DatosSelector.Rows.Add(DatosSelector.NewRow());
      if (LCatalogo != null)
      {
        foreach (DataRow LRenglon in LCatalogo.Rows)
        {
          DatosSelector.ImportRow(LRenglon);
        }
      }
    }
  }
}

namespace MspInventarios
{
  public class TmspListaDeSeleccionLineasArticulos : MspComun.TmspListaDeSeleccion
  {
    public TmspListaDeSeleccionLineasArticulos() : base("LineasArticulos") { }
  }

  public class TmspListaDeSeleccionGruposLineas : MspComun.TmspListaDeSeleccion
  {
    public TmspListaDeSeleccionGruposLineas() : base("GruposLineas") { }
  }

  public class TmspListaDeSeleccionAlmacenes : MspComun.TmspListaDeSeleccion
  {
    public TmspListaDeSeleccionAlmacenes() : base("Almacenes") { }
  }
}

namespace MspCxc
{
  public class TmspListaDeSeleccionZonasClientes : MspComun.TmspListaDeSeleccion
  {
    public TmspListaDeSeleccionZonasClientes() : base("ZonasClientes") { }
  }

  public class TmspListaDeSeleccionTiposClientes : MspComun.TmspListaDeSeleccion
  {
    public TmspListaDeSeleccionTiposClientes() : base("TiposClientes") { }
  }
}

namespace MspCxp
{
  public class TmspListaDeSeleccionTiposProveedores : MspComun.TmspListaDeSeleccion
  {
    public TmspListaDeSeleccionTiposProveedores() : base("TiposProveedores") { }
  }
}

namespace MspBancos
{
  public class TmspListaDeSeleccionTiposCuentasBancarias : MspComun.TmspListaDeSeleccion
  {
    public TmspListaDeSeleccionTiposCuentasBancarias() : base("TiposCuentasBancarias") { }
  }

  public class TmspListaDeSeleccionBancos : MspComun.TmspListaDeSeleccion
  {
    public TmspListaDeSeleccionBancos() : base("Bancos") { }
  }
}
