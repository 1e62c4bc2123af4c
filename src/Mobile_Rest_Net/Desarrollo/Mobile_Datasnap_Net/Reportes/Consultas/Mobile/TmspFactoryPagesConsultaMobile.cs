/*
 * Maps a fully qualified query type name to a short page name, for example
 * MspVentas.TmspConsVentasAnio to VentasAnio. Matching is exact and case-sensitive. Any other
 * string, null included, reaches default and throws a TmspException that names the type, so
 * callers get either a name or an exception, never null.
 */
using System;
using MspComun;

namespace PelvoMex.Mobile
{
  public class TmspFactoryPagesConsultaMobile
  {
    public string GetNombrePagina(string ATipoConsulta)
    {
      String LstrNombreClase;
      switch(ATipoConsulta)
      {
        case "MspVentas.TmspConsVentasPorPeriodo":
	        LstrNombreClase = "VentasPeriodo";
        	break;
        case "MspVentas.TmspConsVentasAnio":
	        LstrNombreClase = "VentasAnio";
        	break;
      	case "MspVentas.TmspConsVentasMayores":
	        LstrNombreClase = "VentasMayores";
        	break;
        case "MspInventarios.TmspConsInvValor":
	        LstrNombreClase = "InventarioActual";
        	break;
		    case "MspInventarios.TmspConsInvValorAnio":
	        LstrNombreClase = "InventarioAnio";
        	break;
 		    case "MspCxc.TmspConsCxCCartera":
	        LstrNombreClase = "CxCCartera";
        	break;
 		    case "MspCxp.TmspConsCxPAnalisis":
	        LstrNombreClase = "CxpAnalisis";
        	break;
 		    case "MspBancos.TmspConsBancosPosicion":
	        LstrNombreClase = "BancosPosicion";
        	break;
        case "MspCompras.TmspConsComprasPeriodo":
	        LstrNombreClase = "ComprasPeriodo";
        	break;
       case "MspCompras.TmspConsComprasAnio":
	        LstrNombreClase = "ComprasAnio";
        	break;
      	case "MspCompras.TmspConsComprasMayores":
	        LstrNombreClase = "ComprasMayores";
        	break;
        // Every custom report shares this one page name, the same ReportesPers segment that the
        // mobile menu builder writes into its links.
        case "PelvoMex.TmspReporteNG":
	        LstrNombreClase = "ReportesPers";
        	break;
       default:
                throw new TmspException("No existe el tipo de consulta: " + ATipoConsulta, 0, "TmspFactoryPagesConsultaMobile");
      }
      return LstrNombreClase;
     }
    }
}
