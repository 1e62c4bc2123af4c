/*
 * Tests TmspValLoginConsultas.EjecutarValidacion against a fresh request and a signed-in user. It
 * rejects a user without the required privilege and a company database whose version differs from
 * the system's. Otherwise it stores the selection lists in the session. Changes to the shared
 * company session are undone in finally blocks so later tests see the original catalogs and
 * version.
 */
using System.Collections;
using System.Data;
using System.Web;
using MspComun;
using Xunit;

namespace PelvoMex.Tests
{
  public class TmspValLoginConsultasTests
  {
    [Fact]
    public void UsuarioSinPrivilegioNoEntra()
    {
      TmspSitioPrueba.IniciarPeticion();
      TmspSitioPrueba.Firmar("VENDEDOR", "V01");
      var LError = Assert.Throws<TmspException>(() => new TmspValLoginConsultas().EjecutarValidacion());
      Assert.Contains("El usuario VENDEDOR no está autorizado", LError.Message);
      // A rejected user gets no selection lists in the session.
      Assert.Null(HttpContext.Current.Session["ListasSeleccion"]);
    }

    [Fact]
    public void UsuarioConPrivilegioRecibeLasListasConDatos()
    {
      TmspSitioPrueba.IniciarPeticion();
      TmspSitioPrueba.Firmar("GERENTE", "C00");
      DataSet LCatalogos = TmspStrgyVarGlobales.GetInstancia().GetSesion("Empresa").Catalogos;
      LCatalogos.Tables.Add(Catalogo("LineasArticulos", "Abarrotes", "Lácteos"));
      LCatalogos.Tables.Add(Catalogo("Bancos", "Banco del Norte"));
      // Almacenes has no rows, and the expected session list has no entry for it, while the two
      // catalogs that have rows do appear.
      LCatalogos.Tables.Add(Catalogo("Almacenes"));
      try
      {
        new TmspValLoginConsultas().EjecutarValidacion();
      }
      finally
      {
        // The catalogs belong to the shared company session, so the added tables are removed even
        // if validation throws.
        LCatalogos.Tables.Clear();
      }
      Assert.Equal(new ArrayList { "Artículo", "Línea de artículos", "Bancos", "Cliente", "Vendedor", "Proveedor" },
        (ArrayList)HttpContext.Current.Session["ListasSeleccion"]);
    }

    [Fact]
    public void BaseDeOtraVersionNoEntra()
    {
      TmspSitioPrueba.IniciarPeticion();
      TmspSitioPrueba.Firmar("GERENTE", "C00");
      TmspSesionBD LEmpresa = TmspStrgyVarGlobales.GetInstancia().GetSesion("Empresa");
      // The error message must name the database version, the system's version and the system.
      LEmpresa.Version = "0.9";
      try
      {
        var LError = Assert.Throws<TmspException>(() => new TmspValLoginConsultas().EjecutarValidacion());
        Assert.Contains("0.9", LError.Message);
        Assert.Contains(TmspVersionesSis.VersionCW(), LError.Message);
        Assert.Contains("W2", LError.Message);
      }
      finally
      {
        LEmpresa.Version = TmspVersionesSis.VersionCW();
      }
    }

    /// <summary>
    /// Builds a catalog table with a single NOMBRE column and one row per given name; with no names
    /// the table is empty.
    /// </summary>
    private static DataTable Catalogo(string ANombre, params string[] ARenglones)
    {
      var LTabla = new DataTable(ANombre);
      LTabla.Columns.Add("NOMBRE");
      foreach (string LRenglon in ARenglones)
      {
        LTabla.Rows.Add(LRenglon);
      }
      return LTabla;
    }
  }
}
