/*
 * Describes one serializable report parameter: its name, data type, comparison operator and
 * modifier. It holds one typed value slot per data type, a second slot for range operators and a
 * string list for list operators. ValueToString writes the active value as text, using '#' between
 * values and '&' to end the parameter, and ModifierToString emits the modifier in the same
 * '&'-ended form. Validar throws when a string or list value contains either delimiter;
 * ValueToString does no such check, so Validar has to run first to keep the text parseable.
 * NombreParamImp turns the raw name into a display label.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using MspComun;
using System.Globalization;

namespace PelvoMex
{
  [Serializable()]
  public class TmspReporteNGParam
  {
    public enum TmspReporteNGOperatorType
    {
      oprtrtypIgual, oprtrtypDiferente, oprtrtypMayor, oprtrtypMayorOIgual, oprtrtypMenor, oprtrtypMenorOIgual, oprtrtypComo, oprtrtypNoComo, oprtrtypEntre, oprtrtypNoEntre, oprtrtypEnLista, oprtrtypNoEnLista, oprtrtypBlanco, oprtrtypNoEnBlanco
    }

    public enum TmspReporteNGParamType
    {
      prmtypInteger, prmtypDouble, prmtypString, prmtypDate, prmtypTime, prmtypDateTime, prmtypSiNo
    }

    public enum TmspReporteNGParamModifier
    {
      prmmdfrImperativo, prmmdfrMostrarTodo, prmmdfrNinguno
    }

    /// <summary>
    /// Raw parameter name; NombreParamImp and EsParamAutoSearch both derive their results from its
    /// first character.
    /// </summary>
    private string FNombreParam;

    /// <summary>
    /// Selects which value slot ValueToString reads; the other slots are ignored.
    /// </summary>
    public TmspReporteNGParamType TipoParam
    {
      get;
      set;
    }

    /// <summary>
    /// Entre and NoEntre make ValueToString read the second slot of each pair, and EnLista and
    /// NoEnLista make it read ListValues; every other operator uses only the first slot.
    /// </summary>
    public TmspReporteNGOperatorType TipoOperador
    {
      get;
      set;
    }

    /// <summary>
    /// Only prmmdfrMostrarTodo changes what ModifierToString returns.
    /// </summary>
    public TmspReporteNGParamModifier TipoModificador
    {
      get;
      set;
    }

    public bool TieneValorDefault
    {
      get;
      set;
    }

    public int IntValue
    {
      get;
      set;
    }

    /// <summary>
    /// Every "2" slot is read only when TipoOperador is Entre or NoEntre, as the upper end of the
    /// range.
    /// </summary>
    public int IntValue2
    {
      get;
      set;
    }

    public double DoubleValue
    {
      get;
      set;
    }

    public double DoubleValue2
    {
      get;
      set;
    }

    public string StringValue
    {
      get;
      set;
    }

    public string StringValue2
    {
      get;
      set;
    }

    public DateTime DateValue
    {
      get;
      set;
    }

    public DateTime DateValue2
    {
      get;
      set;
    }

    /// <summary>
    /// Only the time of day of this value is written, as HH:mm:ss.
    /// </summary>
    public DateTime TimeValue
    {
      get;
      set;
    }

    public DateTime TimeValue2
    {
      get;
      set;
    }

    public DateTime DateTimeValue
    {
      get;
      set;
    }

    public DateTime DateTimeValue2
    {
      get;
      set;
    }

    public bool SiNoValue
    {
      get;
      set;
    }

    /// <summary>
    /// May be null; Validar skips a null list and ValueToString treats it as empty.
    /// </summary>
    public List<string> ListValues
    {
      get;
      set;
    }

    public string NombreParam
    {
      get
      {
        return FNombreParam;
      }
      set
      {
        FNombreParam = value;
      }
    }

    // Obtener el nombre que se pondrá en pantanalla, en lugar de ser el nombre del parametro _PARAM
    // REGLA: Si comienza con : quitar desde el principio hasta el primer _ AND si no esta vacio o termina en
    // _ Tomar hasta la ultimo, y quitar lo anterior, si inicia con _ entonces no hay parte inicial, simplemente _ArticuloID,
    // quitar el _ y nada mas
    // El resto dejar igual
    [XmlIgnore]
    public string NombreParamImp
    {
      get
      {
        string LresultadoImp;

        // Example: ":A_ARTICULO_ID" loses its colons, the first underscore sits at 1, so
        // "ARTICULO_ID" is kept, becomes "ARTICULO ID", then "Articulo id".
        if (FNombreParam[0] == ':') {
          // Replace removes every colon in the name, not only the leading one.
          LresultadoImp = FNombreParam.Replace(":", "");
          int LPosguionBajo = LresultadoImp.IndexOf("_", StringComparison.Ordinal);
          // With no underscore IndexOf gives -1, so Substring(0) keeps the whole text; an
          // underscore at index 0 or as the last character also leaves the text as it is.
          if ((LPosguionBajo != 0) && (LresultadoImp.Length > LPosguionBajo + 1)) {
            LresultadoImp = LresultadoImp.Substring(LPosguionBajo + 1);
          }
        }
        else {
          LresultadoImp = FNombreParam;
        }

        LresultadoImp = LresultadoImp.Replace("_", " ");
        // A one-character result is left in its original case.
        if (LresultadoImp.Length > 1) {
          LresultadoImp = Char.ToUpper(LresultadoImp[0]).ToString(CultureInfo.CurrentCulture) + LresultadoImp.Substring(1).ToLower(CultureInfo.CurrentCulture);
        }
        return LresultadoImp;
      }
    }

    [XmlIgnore]
    public bool EsParamAutoSearch {
      get {
        // Un param: (a:auto) donde a puede ser I, A, S, R, D, T, F, N, C, V. Los paramatros sin nombre SON :AUTOSEARCH que es el predefinido
        if (String.IsNullOrEmpty(FNombreParam) || (FNombreParam.Length < 1)) {
          // Null or empty names, and any name not starting with ':', count as auto-search; only
          // colon-prefixed names are treated as named parameters.
          return true;
        }
        else {
          if (FNombreParam[0] == ':') {
            return false;
          }
          else {
            return true;
          }
        }
    // funciona bajo la misma idea que la propiedad NombreParamImp
      }
    }
 
    public void Validar()
    {
      // StringValue is checked only for string parameters, and StringValue2 only when the operator
      // is a range.
      if (TipoParam == TmspReporteNGParamType.prmtypString) {
        if (!String.IsNullOrEmpty(StringValue) && (StringValue.Contains("&") || StringValue.Contains("#"))) {
          throw new TmspException("Los caracteres '&' y '#' no son válidos.", 0, "");
        }
        if ((TipoOperador == TmspReporteNGOperatorType.oprtrtypEntre) || (TipoOperador == TmspReporteNGOperatorType.oprtrtypNoEntre)) {
          if (!String.IsNullOrEmpty(StringValue2) && (StringValue2.Contains("&") || StringValue2.Contains("#"))) {
            throw new TmspException("Los caracteres '&' y '#' no son válidos.", 0, "");
          }
        }
      }
      // List items are checked whatever TipoParam is; empty items pass.
      if (EsLista() && ListValues != null) {
        IEnumerator LenumLista = ListValues.GetEnumerator();
        while (LenumLista.MoveNext()) {
          if (!String.IsNullOrEmpty((string)LenumLista.Current) && (((string)LenumLista.Current).Contains("&") || ((string)LenumLista.Current).Contains("#"))) {
            throw new TmspException("Los caracteres '&' y '#' no son válidos.", 0, "");
          }
        }
      }
   }

    public string ModifierToString()
    {
      // Any other modifier, including Imperativo, yields a blank placeholder before the
      // terminator.
      if (TipoModificador == TmspReporteNGParamModifier.prmmdfrMostrarTodo) {
	    return "t&";
      }
      else {
        return " &";
      }
    }

    // #: separador de los valores entre dos (entre, noentre)
    // &: termino de param
    public string ValueToString()
    {
      String LValueString = String.Empty;

      // Range form is first#second&, e.g. integers 5 and 10 give "5#10&".
      if ((TipoOperador == TmspReporteNGOperatorType.oprtrtypEntre)|| (TipoOperador == TmspReporteNGOperatorType.oprtrtypNoEntre))
      {
        switch (TipoParam)
        {
          case TmspReporteNGParamType.prmtypDate:
            LValueString += DateValue.ToString("dd/MM/yyyy");
            LValueString += "#" + DateValue2.ToString("dd/MM/yyyy");
            LValueString += "&";
            break;
          case TmspReporteNGParamType.prmtypDateTime:
            LValueString += DateTimeValue.ToString("dd/MM/yyyy HH:mm:ss");
            LValueString += "#" + DateTimeValue2.ToString("dd/MM/yyyy HH:mm:ss");
            LValueString += "&";
            break;
          case TmspReporteNGParamType.prmtypDouble:
            // Numbers use the current culture, so the decimal separator follows it; 1.5 becomes
            // "1,5" under a culture that uses a comma.
            LValueString += DoubleValue.ToString(CultureInfo.CurrentCulture);
            LValueString += "#" + DoubleValue2.ToString(CultureInfo.CurrentCulture);
            LValueString += "&";
            break;
          case TmspReporteNGParamType.prmtypInteger:
            LValueString += IntValue.ToString(CultureInfo.CurrentCulture);
            LValueString += "#" + IntValue2.ToString(CultureInfo.CurrentCulture);
            LValueString += "&";
            break;
          case TmspReporteNGParamType.prmtypString:
            // Empty strings become a single space, so a range with both ends empty gives " # &".
            if (String.IsNullOrEmpty(StringValue))
            {
              LValueString += " ";
            }
            else
            {
              LValueString += StringValue;
            }
            if (String.IsNullOrEmpty(StringValue2))
            {
              LValueString += "# ";
            }
            else
            {
              LValueString += "#" + StringValue2;
            }
            LValueString += "&";
            break;
          case TmspReporteNGParamType.prmtypTime:
            LValueString += TimeValue.ToString("HH:mm:ss");
	    LValueString += "#" + TimeValue2.ToString("HH:mm:ss");
            LValueString += "&";
            break;
          default:
            break;
        }
        return LValueString;
      }

      // Each item is followed by '#', then the last '#' is swapped for '&'; ["A", "", "C"] builds
      // "A# #C#" and returns "A# #C&".
      if (EsLista())
      {
        if (ListValues == null || ListValues.Count == 0) 
        {
          return " &";
        }
        IEnumerator LenumLista = ListValues.GetEnumerator();
        while (LenumLista.MoveNext())
        {
          if(String.IsNullOrEmpty((string)LenumLista.Current))
          {
            LValueString += " #";
          }
          else
          {
            LValueString += (string)LenumLista.Current + "#";
          }
        }
        // Any non-empty list leaves at least two characters here; a single empty item gives " #",
        // which becomes " &".
        if (LValueString.Length > 1)
        {
          LValueString = LValueString.Substring(0, LValueString.Length-1) + "&";
        }
        return LValueString;
      }

      // Single-value form is the value followed by '&', e.g. "S&" or "N&" for a yes/no parameter.
      switch (TipoParam)
      {
        case TmspReporteNGParamType.prmtypDate:
          LValueString += DateValue.ToString("dd/MM/yyyy");
          LValueString += "&";
          break;
        case TmspReporteNGParamType.prmtypDateTime:
          LValueString += DateTimeValue.ToString("dd/MM/yyyy HH:mm:ss");
          LValueString += "&";
          break;
        case TmspReporteNGParamType.prmtypDouble:
          LValueString += DoubleValue.ToString(CultureInfo.CurrentCulture);
          LValueString += "&";
          break;
        case TmspReporteNGParamType.prmtypInteger:
          LValueString += IntValue.ToString(CultureInfo.CurrentCulture);
          LValueString += "&";
          break;
        case TmspReporteNGParamType.prmtypString:
          if (String.IsNullOrEmpty(StringValue))
          {
            LValueString += " ";
          }
          else
          {
            LValueString += StringValue;
          }
          LValueString += "&";
          break;
        case TmspReporteNGParamType.prmtypTime:
          LValueString += TimeValue.ToString("HH:mm:ss");
          LValueString += "&";
          break;
        case TmspReporteNGParamType.prmtypSiNo:
          if (SiNoValue) {
              LValueString += "S";
          }
          else {
              LValueString += "N";
          }
          LValueString += "&";
          break;
        default:
          break;
     }
      return LValueString;
    }

    /// <summary>
    /// True only for EnLista and NoEnLista, which route both Validar and ValueToString to
    /// ListValues.
    /// </summary>
    private bool EsLista()
    {
      if (TipoOperador == TmspReporteNGOperatorType.oprtrtypEnLista || TipoOperador == TmspReporteNGOperatorType.oprtrtypNoEnLista)
      {
        return true;
      }
      return false;
    }
  }
}
