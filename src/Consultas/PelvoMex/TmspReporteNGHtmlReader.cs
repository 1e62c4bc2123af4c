/*
 * Loads an HTML report file and splits it into three properties: the inner body markup, the
 * contents of the first style block, and the first width attribute as an integer. LeerHtmlReporte
 * runs the three readers in order, and each one reopens and rereads the whole file with code page
 * 1252.
 */
using System;
using System.Globalization;
using System.Text;
using MspComun;
using System.IO;

namespace PelvoMex {
  public class TmspReporteNGHtmlReader {
		public string RutaArchivoHtml { get; set; }
		public string BodyReporte { get; set; }
		public string StyleReporte { get; set; }
		public int AnchoReporte { get; set; }

		#region Constructores
		public TmspReporteNGHtmlReader(string ARutaArchivoHtml) {
			this.RutaArchivoHtml = ARutaArchivoHtml;
		}
		#endregion
		#region Métodos
		public void LeerHtmlReporte() {
			LeerBody();
			LeerEstilo();
			LeerAnchoReporte();
		}
    private void LeerBody() {
	    StreamReader loReporte;
	    try {
		    // The third argument lets a byte order mark in the file override code page 1252. Any
		    // failure to open is rethrown as TmspException with code 1.
		    loReporte = new StreamReader(RutaArchivoHtml, Encoding.GetEncoding(1252), true);
      }
      catch {
        throw new TmspException("No fue posible generar la consulta. Verifique en el Reporteador que la consulta esté correctamente diseñada.", 1, "TmspReporteNGHtmlReader.LeerHtmlReporte");
      }
	    string loStrHtml = loReporte.ReadToEnd();
	    loReporte.Close();
	    int loPos = loStrHtml.IndexOf("<body", StringComparison.Ordinal);
      if (loPos == -1) {
        // A file with no body tag is reported as an empty result, with code 0.
        throw new TmspException("La consulta no arrojó resultados.", 0, "TmspReporteNGhtmlReader.LeerBody");
      }
	    loStrHtml = loStrHtml.Substring(loPos);
	    loPos = loStrHtml.IndexOf(">", StringComparison.Ordinal);
	    // Skipping to the tag's closing ">" drops the body's own attributes.
	    loStrHtml = loStrHtml.Substring(loPos + 1);
	    loPos = loStrHtml.IndexOf("</body>", StringComparison.Ordinal);
	    loStrHtml = loStrHtml.Substring(0, loPos);
	    // Image sources starting with BufferRepNG are redirected into the Temporal subfolder.
	    loStrHtml = loStrHtml.Replace("src=\"BufferRepNG", "src=\".\\Temporal\\BufferRepNG");
	    var rnd = new Random();
	    foreach (string loExtImagen in TmspImgFuncs.cExtensionesArchivosImagen) {
		    string loExt = loExtImagen;
		    // Each known image extension, in lower and then upper case, gets a random query value
		    // from 1 to 999. For example, ".png\"" becomes ".png?rand=42\"". All images with that
		    // extension and case share one number.
		    loStrHtml = loStrHtml.Replace("." + loExt + "\"", "." + loExt + "?rand=" + rnd.Next(1, 1000).ToString() + "\"");
		    loExt = loExtImagen.ToUpper(CultureInfo.CurrentCulture);
		    loStrHtml = loStrHtml.Replace("." + loExt + "\"", "." + loExt + "?rand=" + rnd.Next(1, 1000).ToString() + "\"");
	    }
	    BodyReporte = loStrHtml;
		}
    private void LeerEstilo() {
	    var loReporte = new StreamReader(RutaArchivoHtml, Encoding.GetEncoding(1252), true);
	    string loStrHtml = loReporte.ReadToEnd();
	    loReporte.Close();
	    int loPos = loStrHtml.IndexOf("<style", StringComparison.Ordinal);
	    // Without a style block, StyleReporte keeps whatever value it had before.
	    if (loPos == -1) { return; }
	    loStrHtml = loStrHtml.Substring(loPos);
	    loPos = loStrHtml.IndexOf(">", StringComparison.Ordinal);
	    loStrHtml = loStrHtml.Substring(loPos + 1);
	    loPos = loStrHtml.IndexOf("</style>", StringComparison.Ordinal);
	    loStrHtml = loStrHtml.Substring(0, loPos);
	    StyleReporte = loStrHtml;			
		}
    public void LeerAnchoReporte() {
	    var loReporte = new StreamReader(RutaArchivoHtml, Encoding.GetEncoding(1252), true);
      string loStrHtml = loReporte.ReadToEnd();
      loReporte.Close();
	    // Only the first width=" anywhere in the file counts. For example, width="750" gives 750,
	    // while width="100%" fails to parse and gives -1.
	    int loPos = loStrHtml.IndexOf("width=\"", StringComparison.Ordinal);
      if (loPos == -1) {
        // El reporte no tiene definido el ancho, por lo que el ancho determinado es -1
	      AnchoReporte = -1; 
	      return;
      }
	    loStrHtml = loStrHtml.Substring(loPos + 7); //el 7 es el largo de la expresión: width="
	    loPos = loStrHtml.IndexOf("\"", StringComparison.Ordinal);
	    loStrHtml = loStrHtml.Substring(0, loPos);
      try {
	      AnchoReporte = int.Parse(loStrHtml);
      }
      catch {
	      AnchoReporte = -1;
      }		
		}
		#endregion
	}
}
