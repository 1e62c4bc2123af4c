// Réplica mínima del control de gráficas de ASP.NET (System.Web.UI.DataVisualization.Charting), que Mono no trae:
// las series y sus puntos, que se guardan y se enlazan como en el control real; no se dibujan.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Web.UI.DataVisualization.Charting
{
  public class Series : ChartNamedElement
  {
    private readonly Dictionary<string, string> FPropiedades = new Dictionary<string, string>();

    public Series(string AName)
    {
      Name = AName;
    }

    // Propiedades propias del tipo de gráfica (LabelStyle, PieLabelStyle...).
    public string this[string ANombre]
    {
      get
      {
        string LValor;
        return FPropiedades.TryGetValue(ANombre, out LValor) ? LValor : null;
      }
      set { FPropiedades[ANombre] = value; }
    }

    public DataPointCollection Points { get; } = new DataPointCollection();

    public SeriesChartType ChartType { get; set; }

    public Color Color { get; set; }

    public Color BackSecondaryColor { get; set; }

    public GradientStyle BackGradientStyle { get; set; }

    public Color BorderColor { get; set; }

    /// <summary>
    /// BorderWidth starts at 0 in this stub, unlike the library, whose series default to 1.
    /// </summary>
    public int BorderWidth { get; set; }

    public bool IsValueShownAsLabel { get; set; }

    public Font Font { get; set; }

    public string LabelFormat { get; set; }
  }

  public class DataPoint
  {
    public double XValue { get; set; }

    public string AxisLabel { get; set; }

    public double[] YValues { get; set; }

    public Color Color { get; set; }

    public MarkerStyle MarkerStyle { get; set; }

    /// <summary>
    /// MarkerSize starts at 0 here, unlike the library's default of 5.
    /// </summary>
    public int MarkerSize { get; set; }
  }

  public class DataPointCollection : Collection<DataPoint>
  {
    // Una X de texto queda como etiqueta del eje; una numérica, como valor.
    public int AddXY(object AXValue, params object[] AYValues)
    {
      var LPunto = new DataPoint { YValues = Array.ConvertAll(AYValues, Convert.ToDouble) };
      if (AXValue is string)
      {
        LPunto.AxisLabel = (string)AXValue;
      }
      else
      {
        LPunto.XValue = Convert.ToDouble(AXValue);
      }
      Add(LPunto);
      return Count - 1;
    }

    public void DataBindXY(IEnumerable AXValue, params IEnumerable[] AYValues)
    {
      Clear();
      List<object> LValoresX = AXValue.Cast<object>().ToList();
      List<List<object>> LValoresY = AYValues.Select(LValores => LValores.Cast<object>().ToList()).ToList();
      for (int LIndice = 0; LIndice < LValoresX.Count; LIndice++)
      {
        AddXY(LValoresX[LIndice], LValoresY.Select(LValores => LValores[LIndice]).ToArray());
      }
    }

    // Lee el campo indicado de cada elemento, como DataBinder.Eval.
    public void DataBindXY(IEnumerable AXValue, string AXField, IEnumerable AYValue, string AYField)
    {
      DataBindXY(LeerCampo(AXValue, AXField), LeerCampo(AYValue, AYField));
    }

    public DataPoint FindMaxByValue()
    {
      DataPoint LMaximo = null;
      foreach (DataPoint LPunto in this)
      {
        if (LMaximo == null || LPunto.YValues[0] > LMaximo.YValues[0])
        {
          LMaximo = LPunto;
        }
      }
      return LMaximo;
    }

    private static IEnumerable LeerCampo(IEnumerable ADatos, string ACampo)
    {
      return ADatos.Cast<object>().Select(LDato => DataBinder.Eval(LDato, ACampo)).ToList();
    }
  }
}
