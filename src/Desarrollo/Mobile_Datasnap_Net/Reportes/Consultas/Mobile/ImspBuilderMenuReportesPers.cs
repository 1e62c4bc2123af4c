/*
 * Declares a contract that builds one menu string from a list of strings.
 */
using System.Collections.Generic;

namespace PelvoMex
{
  public interface ImspBuilderMenuReportesPers
  {
    string GetMenuReportesPers(List<string> AListaReportes);
  }
}
