// Réplica mínima del marco común del fabricante (MspComun), que no se puede obtener: utilerías de textos e imágenes.
using System.Text;

namespace MspComun
{
  public static class TmspStrings
  {
    // Deja solo letras y dígitos; los acentos se quitan ("Análisis de ventas" da "Analisisdeventas").
    public static string QuitarCaracteresEspeciales(string ATexto)
    {
      var LResultado = new StringBuilder();
      foreach (char LCaracter in (ATexto ?? string.Empty).Normalize(NormalizationForm.FormD))
      {
        if (char.IsLetterOrDigit(LCaracter))
        {
          LResultado.Append(LCaracter);
        }
      }
      return LResultado.ToString();
    }
  }

  public static class TmspImgFuncs
  {
    public static readonly string[] cExtensionesArchivosImagen = { "bmp", "gif", "jpg", "jpeg", "png" };
  }
}
