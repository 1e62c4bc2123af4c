// Réplica mínima del control de gráficas de ASP.NET (System.Web.UI.DataVisualization.Charting), que Mono no trae.
// Es un control que no dibuja: guarda lo que el código le asigna y los datos que le enlaza.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
  /// <summary>
  /// These enums keep only a few members, while the library's have more (ChartImageType also has
  /// Bmp, SeriesChartType also has Bar and Point), so their numeric values differ too.
  /// </summary>
  public enum ChartImageType { Png, Jpeg }

  public enum LegendStyle { Column, Row, Table }

  public enum GradientStyle { None, LeftRight }

  public enum SeriesChartType { Column, Line, Spline, Pie }

  public enum MarkerStyle { None, Circle, Triangle }

  public enum Docking { Top, Right, Bottom, Left }

  public class Chart : WebControl
  {
    public ChartImageType ImageType { get; set; }

    public ChartNamedElementCollection<ChartArea> ChartAreas { get; } = new ChartNamedElementCollection<ChartArea>();

    public ChartNamedElementCollection<Legend> Legends { get; } = new ChartNamedElementCollection<Legend>();

    public ChartNamedElementCollection<Series> Series { get; } = new ChartNamedElementCollection<Series>();
  }

  public class ChartNamedElement
  {
    public string Name { get; set; }
  }

  // Elementos de la gráfica por posición y por nombre.
  public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
  {
    public T this[string AName]
    {
      get
      {
        int LIndice = IndexOf(AName);
        if (LIndice < 0)
        {
          throw new ArgumentException("No existe el elemento " + AName + " en la gráfica.");
        }
        return this[LIndice];
      }
    }

    public int IndexOf(string AName)
    {
      for (int LIndice = 0; LIndice < Count; LIndice++)
      {
        if (this[LIndice].Name == AName)
        {
          return LIndice;
        }
      }
      return -1;
    }
  }

  /// <summary>
  /// Coordinates here are fixed at construction, unlike the library's ElementPosition, whose X, Y,
  /// Width and Height can be assigned later.
  /// </summary>
  public class ElementPosition
  {
    public ElementPosition(float AX, float AY, float AWidth, float AHeight)
    {
      X = AX;
      Y = AY;
      Width = AWidth;
      Height = AHeight;
    }

    public float X { get; private set; }

    public float Y { get; private set; }

    public float Width { get; private set; }

    public float Height { get; private set; }
  }

  public class Legend : ChartNamedElement
  {
    public Legend(string AName)
    {
      Name = AName;
      Enabled = true;
    }

    public ElementPosition Position { get; set; }

    public LegendStyle LegendStyle { get; set; }

    public string DockedToChartArea { get; set; }

    public Docking Docking { get; set; }

    public Color BackColor { get; set; }

    public bool IsDockedInsideChartArea { get; set; }

    public bool Enabled { get; set; }
  }

  public class ChartArea : ChartNamedElement
  {
    public ChartArea(string AName)
    {
      Name = AName;
    }

    public ChartArea3DStyle Area3DStyle { get; } = new ChartArea3DStyle();

    public Axis AxisX { get; } = new Axis();

    public Axis AxisY { get; } = new Axis();

    public Color ShadowColor { get; set; }

    public int ShadowOffset { get; set; }

    public ElementPosition Position { get; set; }
  }

  public class ChartArea3DStyle
  {
    public bool Enable3D { get; set; }

    public int Perspective { get; set; }

    public int Inclination { get; set; }

    public int Rotation { get; set; }
  }

  public class Axis
  {
    public Axis()
    {
      Maximum = double.NaN; // automático mientras no se asigne
    }

    public Grid MajorGrid { get; } = new Grid();

    public LabelStyle LabelStyle { get; } = new LabelStyle();

    public bool IsLabelAutoFit { get; set; }

    public double Maximum { get; set; }

    public CustomLabelsCollection CustomLabels { get; } = new CustomLabelsCollection();
  }

  public class Grid
  {
    public bool Enabled { get; set; }

    public Color LineColor { get; set; }
  }

  public class LabelStyle
  {
    public Font Font { get; set; }

    public string Format { get; set; }

    public double Interval { get; set; }
  }

  public class CustomLabel
  {
    public double FromPosition { get; set; }

    public double ToPosition { get; set; }

    public string Text { get; set; }
  }

  public class CustomLabelsCollection : Collection<CustomLabel>
  {
    public CustomLabel Add(double AFromPosition, double AToPosition, string AText)
    {
      var LEtiqueta = new CustomLabel { FromPosition = AFromPosition, ToPosition = AToPosition, Text = AText };
      Add(LEtiqueta);
      return LEtiqueta;
    }
  }
}
