/*
 * Holds one process-wide report timeout in milliseconds, read from the TimeoutLibReportes app
 * setting when Instance is first accessed.
 */
using System;
using System.Configuration;

namespace PelvoMex
{
  public sealed class TmspSngltnTimeoutReportes
  {
    private static TmspSngltnTimeoutReportes FInstance;
    private readonly int FTimeout;

    public Int32 Timeout
    {
      get {
        return FTimeout;
      }
    }

    public static TmspSngltnTimeoutReportes Instance
    {
      get
      {
        if (FInstance == null) {
          FInstance = new TmspSngltnTimeoutReportes();
        }
        return FInstance;
      }
    }

    private TmspSngltnTimeoutReportes()
    {
      try
      {
        // A missing or non-numeric setting makes Parse throw, and the catch falls back to 15000; a
        // setting of 30 becomes 30000.
        FTimeout = Int32.Parse(ConfigurationManager.AppSettings["TimeoutLibReportes"]);
        FTimeout = FTimeout * 1000;  // Son segundos en el Conversor, milisegundos en el Switch
      }
      catch (Exception)
      {
        FTimeout = 15000;  // 15 s default
      }
    }
  }
}
