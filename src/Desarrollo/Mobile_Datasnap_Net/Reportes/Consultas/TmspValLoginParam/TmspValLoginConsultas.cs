/*
 * Checks that the current user may open the executive queries module, then records which selection
 * lists have data. EjecutarValidacion takes the Config, Metadatos and Empresa sessions from the
 * TmspStrgyVarGlobales singleton. It runs ChecaCompatiblidad once for Config and once for Empresa,
 * each paired with Metadatos, and then calls VerificarPermiso and LlenarListasSeleccion in that
 * order. The privilege check throws first, so an unauthorized user triggers none of the list
 * queries and leaves the ListasSeleccion session key untouched.
 */
using MspComun;
using MspInventarios;
using MspCxc;
using MspCxp;
using MspBancos;
using System.Collections;
using System.Web;

namespace PelvoMex
{
  public class TmspValLoginConsultas : ImspValLogin
  {
    public void EjecutarValidacion()
    {
      TmspSesionBD LsesBDWC = TmspStrgyVarGlobales.GetInstancia().GetSesion("Config");
      TmspSesionBD LsesBDMetadatos = TmspStrgyVarGlobales.GetInstancia().GetSesion("Metadatos");
      TmspSesionBD LsesBDEmpresa = TmspStrgyVarGlobales.GetInstancia().GetSesion("Empresa");

      TmspCtrlVersionesMsp LTmspCtrlVersionesMsp = new TmspCtrlVersionesMsp();
      // Both calls pass the same arguments except the last session, so each database is checked
      // separately before any permission or data work.
      LTmspCtrlVersionesMsp.ChecaCompatiblidad("W2", TmspVersionesSis.VersionCW(), 0, LsesBDMetadatos, LsesBDWC);
      LTmspCtrlVersionesMsp.ChecaCompatiblidad("W2", TmspVersionesSis.VersionCW(), 0, LsesBDMetadatos, LsesBDEmpresa);

      VerificarPermiso();
      LlenarListasSeleccion();
    }

    private void VerificarPermiso()
    {
      TmspBoUsuario LBoUsuario = TmspStrgyVarGlobales.GetInstancia().Usuario;
      // Privilege code C00 gates the module; when the user lacks it, the TmspException carries the
      // user's name and code 0 and ends EjecutarValidacion before the lists load.
      if (!TmspVerificadorDePrivilegio.VerificarPrivilegio(LBoUsuario, "C00"))
      {
        throw new TmspException("El usuario " + LBoUsuario.Nombre + " no está autorizado para acceder a  Consultas ejecutivas. Consulte al Administrador Zennerex.", 0, string.Empty);
      }
    }

    private void LlenarListasSeleccion()
    {
      // Labels go in a fixed order: Artículo first, then each optional list that passes its row
      // test, then Cliente, Vendedor and Proveedor. For example, if only the almacenes and bancos
      // queries return two or more rows, the result is Artículo, Almacén, Bancos, Cliente,
      // Vendedor, Proveedor.
      ArrayList LlListasSel = new ArrayList();

      LlListasSel.Add("Artículo");

      TmspListaDeSeleccionLineasArticulos LlistaLineasArticulos = new TmspListaDeSeleccionLineasArticulos();
      LlistaLineasArticulos.ObtenerDatos();
      if (LlistaLineasArticulos.DatosSelector.Rows.Count > 1) // En siempre nos da datos que no sirven, si solo trae 1 registro , son factiticios
      {
        LlListasSel.Add("Línea de artículos");
      }

      // The same more-than-one-row threshold applies to every optional list from here down to
      // Bancos.
      TmspListaDeSeleccionGruposLineas LlistaGruposDeLineas = new TmspListaDeSeleccionGruposLineas();
      LlistaGruposDeLineas.ObtenerDatos();
      if (LlistaGruposDeLineas.DatosSelector.Rows.Count > 1)
      {
        LlListasSel.Add("Grupo de líneas");
      }

      TmspListaDeSeleccionZonasClientes LlistaZonasClientes = new TmspListaDeSeleccionZonasClientes();
      LlistaZonasClientes.ObtenerDatos();
      if (LlistaZonasClientes.DatosSelector.Rows.Count > 1)
      {
        LlListasSel.Add("Zona de clientes");
      }

      TmspListaDeSeleccionTiposClientes LlistaTiposClientes = new TmspListaDeSeleccionTiposClientes();
      LlistaTiposClientes.ObtenerDatos();
      if (LlistaTiposClientes.DatosSelector.Rows.Count > 1)
      {
        LlListasSel.Add("Tipo de clientes");
      }

      TmspListaDeSeleccionAlmacenes LlistaAlmacenes = new TmspListaDeSeleccionAlmacenes();
      LlistaAlmacenes.ObtenerDatos();
      if (LlistaAlmacenes.DatosSelector.Rows.Count > 1)
      {
        LlListasSel.Add("Almacén");
      }
      
      TmspListaDeSeleccionTiposProveedores LlistaTiposProve = new TmspListaDeSeleccionTiposProveedores();
      LlistaTiposProve.ObtenerDatos();
      if (LlistaTiposProve.DatosSelector.Rows.Count > 1)
      {
        LlListasSel.Add("Tipo de proveedor");
      }
      
      TmspListaDeSeleccionTiposCuentasBancarias LListaTiposCuentasBancarias = new TmspListaDeSeleccionTiposCuentasBancarias();
      LListaTiposCuentasBancarias.ObtenerDatos();
      if (LListaTiposCuentasBancarias.DatosSelector.Rows.Count > 1)
      {
        LlListasSel.Add("Tipo de cuenta bancaria");
      }

      TmspListaDeSeleccionBancos LListaBancos = new TmspListaDeSeleccionBancos();
      LListaBancos.ObtenerDatos();
      if (LListaBancos.DatosSelector.Rows.Count > 1)
      {
        LlListasSel.Add("Bancos");
      }

      LlListasSel.Add("Cliente");
      LlListasSel.Add("Vendedor");
      LlListasSel.Add("Proveedor");
      // Stores the ArrayList object itself and replaces any earlier value under this key;
      // HttpContext.Current and its Session must be non-null here or this line throws.
      HttpContext.Current.Session["ListasSeleccion"] = LlListasSel;
    }

  }
}
