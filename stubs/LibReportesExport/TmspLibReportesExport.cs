// Réplica del programa de exportación de reportes del fabricante (LibReportesExport.exe), que no se puede obtener.
// Recibe los argumentos que arma TmspReporteNG.ExeGenerarReporte, lee el reporte del almacén (<DBPath>/<reporte>.rep) y
// escribe en el archivo de salida, en HTML con la página de códigos 1252, el título y el valor que recibió cada parámetro.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;

namespace LibReportesExport
{
  public static class TmspLibReportesExport
  {
    private const int cErrSinCarpeta = 1;
    private const int cErrSinReporte = 2;
    private const int cErrDosTiposParametros = 14;
    private const int cPixelesPorCaracter = 8;

    // Argumentos: usuario, password, carpeta de reportes, servidor, rol, empresa, archivo de salida, reporte, sistema,
    // valores (cada uno terminado en '&') y modificadores (igual).
    public static int Main(string[] AArgs)
    {
      string LCarpeta = AArgs[2], LSalida = AArgs[6], LRuta = Path.Combine(AArgs[2], AArgs[7] + ".rep");
      if (!Directory.Exists(LCarpeta)) {
        Console.Error.WriteLine("La carpeta de la base de datos de reportes no existe: " + LCarpeta);
        return cErrSinCarpeta;
      }
      if (!File.Exists(LRuta)) {
        Console.Error.WriteLine("El reporte '" + AArgs[7] + "' no existe.");
        return cErrSinReporte;
      }
      string[] LRenglones = File.ReadAllLines(LRuta);
      string LTitulo = LRenglones.Length > 0 ? LRenglones[0] : string.Empty;
      List<string[]> LParametros = LRenglones.Skip(1).Where(LRenglon => LRenglon.Length > 0)
        .Select(LRenglon => (LRenglon + "||||").Split('|')).ToList();
      if (LParametros.Any(LParam => LParam[0].StartsWith(":")) && LParametros.Any(LParam => !LParam[0].StartsWith(":"))) {
        Console.Error.WriteLine("El reporte '" + AArgs[7] + "' mezcla parámetros de auto-búsqueda y parámetros personalizados.");
        return cErrDosTiposParametros;
      }
      string[] LValores = AArgs[9].Split('&');
      string[] LModificadores = AArgs[10].Split('&');
      var LFilas = new StringBuilder();
      int LCaracteres = LTitulo.Length;
      for (int i = 0; i < LParametros.Count; i++) {
        string LValor = ValorMostrado(LParametros[i][3], i < LValores.Length ? LValores[i] : string.Empty,
          i < LModificadores.Length ? LModificadores[i] : string.Empty);
        LCaracteres = Math.Max(LCaracteres, LParametros[i][0].Length + LValor.Length + 2);
        LFilas.Append("<tr><td class=\"param\">" + SecurityElement.Escape(LParametros[i][0]) + "</td><td class=\"valor\">"
          + SecurityElement.Escape(LValor) + "</td></tr>\r\n");
      }
      File.WriteAllText(LSalida, "<html>\r\n<head>\r\n<style type=\"text/css\">\r\n"
        + "table.reporte { border-collapse: collapse; font-family: Arial; font-size: 10pt; }\r\n"
        + "td.param { font-weight: bold; }\r\n</style>\r\n</head>\r\n"
        + "<body>\r\n<table class=\"reporte\" width=\"" + LCaracteres * cPixelesPorCaracter + "\">\r\n"
        + "<tr><th colspan=\"2\">" + SecurityElement.Escape(LTitulo) + "</th></tr>\r\n" + LFilas + "</table>\r\n</body>\r\n</html>\r\n",
        Encoding.GetEncoding(1252));
      return 0;
    }

    // Un rango trae sus dos extremos separados por '#' y una lista sus elementos; el modificador 't' toma todos.
    private static string ValorMostrado(string AOperador, string AValor, string AModificador)
    {
      if (AModificador == "t") return "(Todos)";
      string[] LPartes = AValor.Split('#').Select(LParte => LParte.Trim()).ToArray();
      if (AOperador == "entre" || AOperador == "noentre") return AOperador + " " + string.Join(" y ", LPartes);
      if (AOperador == "enlista" || AOperador == "noenlista") return AOperador + " (" + string.Join(", ", LPartes) + ")";
      return AOperador + " " + AValor.Trim();
    }
  }
}
