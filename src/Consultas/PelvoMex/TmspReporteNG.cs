/*
 * Wraps a native reporting library and an external export executable to list reports, read the
 * parameter definitions of one report, and render a report as HTML. GetReportes and
 * GetParamsReporte log in through TmspLibReportes, ask it for a buffer size, call it, check
 * GetLastError and log out, all while holding a static mutex. GeneraReporte turns Parametros into
 * value and modifier strings, deletes this user's earlier output files, runs the executable under
 * a timeout timer, and reads the HTML it wrote into BodyReporte, StyleReporte and AnchoReporte.
 * The connection properties must be set before any of these calls, and GetParamsReporte also needs
 * NombreReporte. The mutex, the process handle and the timeout flag are static, so report
 * operations from different instances in one process run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Web;
using System.IO;
using MspComun;

namespace PelvoMex {

  public class TmspReporteNG {
		/// <summary>
		/// Shared by every instance: it wraps library sessions and each executable run, together
		/// with the static process and flag they use.
		/// </summary>
		private static readonly Mutex FMutex = new Mutex();
		/// <summary>
		/// Capacity reported by the library after login, used for every output buffer of the list
		/// and parameter calls.
		/// </summary>
		private int FStringBufferSize = 0;    //Buffer para regresar resultados
		private const int cErrorBufferSize = 2000;
		private const string cNombreEjecutable = "LibReportesExport.exe";
		/// <summary>
		/// Output files are named prefix + Usuario + ".html", and BorrarArchivosTemporales removes
		/// prefix + Usuario + "*.*", so each database user gets separate files.
		/// </summary>
		private const string cPrefijoArchivos = "BufferRepNG_";
		private const string cMensajeDosTiposParametros = "No es posible generar consultas que tienen parámetros de auto-búsqueda y parámetros personalizados. "
			+ "Verifique en el Reporteador que la consulta esté correctamente diseñada.";
		private const string cMensajeMultiplesVistasParamsPers = "No es posible generar consultas que tienen más de una vista de datos que contiene parámetros personalizados. "
			+ "Modifique el diseño de la consulta en el Reporteador.";
		/// <summary>
		/// Used when the library reports error 9 while reading parameters.
		/// </summary>
		private const string cMensajeRepBlanco = "No fue posible generar la consulta. "
			+ "Verifique en el Reporteador que la consulta esté correctamente diseñada.";
		private const string cMensajeRepSinVista = "No fue posible generar la consulta. "
			+ "Verifique en el Reporteador que la consulta esté correctamente diseñada.";
		/// <summary>
		/// Used when the timer had to kill the export process.
		/// </summary>
		private const string cMensajeTimeout = "No fue posible generar la consulta. "
			+ "Verifique en el Reporteador que la consulta esté correctamente diseñada.";
		/// <summary>
		/// One-shot timer created by StartTimer for each export and disposed by StopTimer, either
		/// after the process exits or inside the callback.
		/// </summary>
		private System.Threading.Timer FTimer;
		/// <summary>
		/// Static so the timer callback can kill the running export; it is assigned by the using
		/// statement in ExeGenerarReporte.
		/// </summary>
		private static Process FProcess;
		/// <summary>
		/// Set by TimerCallback so that a killed process can be told apart from an ordinary nonzero
		/// exit; GeneraReporte clears it before each run.
		/// </summary>
		private static bool FOcurreTimeout;

		/// <summary>
		/// Indica si la consulta está guardada como favorita.
		/// </summary>
		public bool EsConsultaFavorita {
			get {
				// Both the fixed all-ones GUID and Guid.Empty mean "not saved"; any other Id
				// counts as a favorite.
				if ((Id == new Guid("11111111111111111111111111111111")) || (Id == Guid.Empty))
					return false;
				return true;
			}
		}

		public bool ParametrosRecuperadosDeRegistry { get; set; }

		public int TimeoutValue {
			// Read from the shared singleton on every access; StartTimer uses it as the timer's
			// due time in milliseconds.
			get { return TmspSngltnTimeoutReportes.Instance.Timeout; }
		}

		/// <summary>
		/// El id tipo GUID de la consulta favorita.
		/// </summary>
		public Guid Id { get; set; }
		/// <summary>
		/// El nombre de la consulta favorita.
		/// </summary>
		public string NombreReporteFavorito { get; set; }
		/// <summary>
		/// El nombre sin caracteres especiales.
		/// </summary>
		public string NombreSinCaracteresEspeciales {
			get {
				// When the stripped name comes back null or empty, a generic display name is used
				// instead.
				var result = TmspStrings.QuitarCaracteresEspeciales(NombreReporte);
				if (string.IsNullOrEmpty(result)) {
					result = "Consulta personalizada";
				}
				return result;
			}
		}
		/// <summary>
		/// El usuario de la base de datos.
		/// </summary>
		public string Usuario { get; set; }
		/// <summary>
		/// El password (sin encriptar) del usuario de la base de datos.
		/// </summary>
		public string Password { get; set; }
		/// <summary>
		/// El nombre de la base de datos (excluyendo la ruta).
		/// </summary>
		public string DBPath { get; set; }
		/// <summary>
		/// El servidor de la base de datos.
		/// </summary>
		public string Server { get; set; }
		/// <summary>
		/// El Rol del usuario de la base de datos, en general USUARIO_ZENNEREX
		/// </summary>
		public string RolBD { get; set; }
		/// <summary>
		/// El id de la empresa donde se ejecutará la consulta.
		/// </summary>
    public int EmpresaId { get; set; }
		/// <summary>
		/// El nombre del sistema que ejecuta la consulta.
		/// </summary>
		public string NombreSis { get; set; }
		/// <summary>
		/// El resultado de la consulta.
		/// </summary>
		public string BodyReporte { get; set; }
		/// <summary>
		/// El CSS de la consulta.
		/// </summary>
		public string StyleReporte { get; set; }
		/// <summary>
		/// El ancho de la consulta en píxeles.
		/// </summary>
		public int AnchoReporte { get; set; }
		/// <summary>
		/// Los parámetros de la consulta a ejecutar.
		/// </summary>
		public List<TmspReporteNGParam> Parametros { get; set; }
    /// <summary>
    /// El nombre de la consulta (tal cual aparece en Reporteador).
    /// </summary>
		public string NombreReporte { get; set; }
		public string TipoReporte { get; set; }
		
    
    #region Constructores y métodos estáticos

    /// <summary>
    /// Applies the defaults from Inicializar, so a new instance always starts with an empty,
    /// non-null Parametros list.
    /// </summary>
    public TmspReporteNG() {
			Inicializar();
		}
		#endregion
		#region Métodos

    /// <summary>
		/// Regresa la lista de nombres de reportes de datos. 
    /// </summary>
    public List<string> GetReportes() {
			StringBuilder bufferError = new StringBuilder(cErrorBufferSize);
			List<String> result = new List<String>();
			// The lock covers login, buffer sizing and the list call; if login or sizing fails,
			// the method logs out and releases the lock before rethrowing.
			FMutex.WaitOne();
			try {
				Conectar();
				this.FStringBufferSize = GetRequiredBufferSize();
			}
			catch {
				Desconectar();
				FMutex.ReleaseMutex();
				throw;
			}
			
			StringBuilder bufferReportes = new StringBuilder(FStringBufferSize);

			// The library writes the report names into a buffer sized by the value it reported;
			// errors come only from GetLastError, not from the call.
			TmspLibReportes.GetReportList(bufferReportes);
			if(TmspLibReportes.GetLastError() != 0) {
				TmspLibReportes.GetLastErrorDescription(bufferError);
				Desconectar();
				FMutex.ReleaseMutex();
				throw new TmspException(bufferError.ToString(), 0, this.GetType().ToString());
			}
			// Logs out and releases the lock before parsing, so the lock is held only while the
			// library is in use.
			Desconectar();
			FMutex.ReleaseMutex();
			//Llenar la lista
			string[] ListaStr = bufferReportes.ToString().Split('&');
			foreach (string reporte in ListaStr) {
				if (!string.IsNullOrEmpty(reporte.Trim())) {
					result.Add(reporte);
				}
			}
			return result;
		}
		
    /// <summary>
    /// Conecta a la base de datos mediante la librería de reportes.
    /// </summary>
    private void Conectar() {
			// All five connection strings must be non-empty and EmpresaId nonzero before any
			// library call is made.
			if ((string.IsNullOrEmpty(Usuario)) || (string.IsNullOrEmpty(Password)) || (string.IsNullOrEmpty(Server)) || (string.IsNullOrEmpty(DBPath)) || (string.IsNullOrEmpty(RolBD)))
				throw new ApplicationException("Indique todos los parámetros: Usuario, Password, Server, DBPath, RolBD, NombreSis en las propiedades de este objeto.");

      if (EmpresaId == 0)
		    throw new ApplicationException("Indique el id de la empresa: EmpresaId en la propiedad de este objeto.");

      // The library takes its string arguments as StringBuilder buffers, so each value is wrapped.
      StringBuilder bufferUsuario = new StringBuilder(Usuario);
      StringBuilder bufferPass = new StringBuilder(Password);
      StringBuilder bufferDBPath = new StringBuilder(DBPath);
      StringBuilder bufferServer = new StringBuilder(Server);
      StringBuilder bufferRol = new StringBuilder(RolBD);
      StringBuilder bufferError = new StringBuilder(cErrorBufferSize);

      // The argument order (path, server, company, user, password, role) differs from the order in
      // which the properties are declared.
      TmspLibReportes.Login(bufferDBPath, bufferServer, EmpresaId, bufferUsuario, bufferPass, bufferRol);
			if (TmspLibReportes.GetLastError() != 0) {
        TmspLibReportes.GetLastErrorDescription(bufferError);
        throw new TmspException(bufferError.ToString(), 0, this.GetType().ToString());
      }
		}

		/// <summary>
		///  Regresa el tamaño de los buffers que se deberán pasar a los métodos GetReportList y GetReportParamList.
		/// </summary>
		private Int32 GetRequiredBufferSize() {
			StringBuilder bufferError = new StringBuilder(cErrorBufferSize);
			Int32 result;
			// Only meaningful after a successful Conectar, and both callers call it in that order.
			result = TmspLibReportes.GetRequiredBufferSize();
			if (TmspLibReportes.GetLastError() != 0) {
				TmspLibReportes.GetLastErrorDescription(bufferError);
				throw new TmspException(bufferError.ToString(), 0, this.GetType().ToString());
			}
			return result;
		}

		/// <summary>
		/// Cierra la conexión con la base de datos.
		/// </summary>
		private void Desconectar() {
			TmspLibReportes.Logout();
		}
    /// <summary>
		/// Genera el reporte solicitado mediante la herramienta LibReportesExport.exe y lee el HTML del reporte.
		/// </summary>
		public void GeneraReporte(string ACarpetaTrabajo) {
			// The per-user output file sits in the working folder: folder C:\t and Usuario "ana"
			// give C:\t\BufferRepNG_ana.html.
			string loRutaReporte = Path.Combine(ACarpetaTrabajo, cPrefijoArchivos+this.Usuario+".html");
			StringBuilder loBufferParams = new StringBuilder();
			StringBuilder loBufferModif = new StringBuilder();
			int loExit;
			TmspReporteNGHtmlReader loReader;
			// Values, and then modifiers, are appended in Parametros order, so the n-th value and
			// the n-th modifier belong to the same parameter.
			foreach (TmspReporteNGParam loParam in this.Parametros) {
				loBufferParams.Append(loParam.ValueToString());
			}
			//El servidor reporte no acepta cadenas vacías, entonces hay un caso especial.
			if (Parametros.Count == 0) {
				loBufferParams.Append("NA");
				loBufferModif.Append(" &");
			}
			foreach (TmspReporteNGParam loParam in this.Parametros) {
				loBufferModif.Append(loParam.ModifierToString());
			}
			//Eliminar temporales
			FMutex.WaitOne();
			try {
				BorrarArchivosTemporales(ACarpetaTrabajo);
			}
			catch {
				FMutex.ReleaseMutex();
				throw;
			}
			// Cleared before launch so that a timeout from an earlier run is not mistaken for one
			// in this run.
			FOcurreTimeout = false;
			try {
				loExit = this.ExeGenerarReporte(loRutaReporte, loBufferParams.ToString(), loBufferModif.ToString());
			}
			catch {
				StopTimer();
				FMutex.ReleaseMutex();
				throw new TmspException("No fue posible ejecutar la herramienta de exportación.",0,"TmspReporteNG.GetReporte");
			}
			// The timeout is checked first, because a killed run comes back as -1. Exit codes 13
			// and 14 reuse the messages that GetParamsReporte shows for library errors 13 and 14;
			// any other code raises a plain Exception that carries the code.
			if(loExit != 0) {
				if (FOcurreTimeout) {
					FOcurreTimeout = false;
					FMutex.ReleaseMutex();
					throw new TmspException(cMensajeTimeout,loExit,"TmspReporteNG.GetReporte");
				}
				if (loExit == 13) {
					FMutex.ReleaseMutex();
					throw new TmspException(cMensajeMultiplesVistasParamsPers,loExit,"TmspReporteNG.GetReporte");
				}
				if (loExit == 14) {
					FMutex.ReleaseMutex();
					throw new TmspException(cMensajeDosTiposParametros,loExit,"TmspReporteNG.GetReporte");
				}
				FMutex.ReleaseMutex();
				throw new Exception("Error al generar el reporte, CodError:" + loExit.ToString());
			}
			// Parses the file written by the executable; the lock is released in the finally block
			// whether reading succeeds or not.
			loReader = new TmspReporteNGHtmlReader(loRutaReporte);
		  try {
			  loReader.LeerHtmlReporte();
      }
      catch (TmspException ex) {
        // Reader error code 1 is turned into the design-check message, and every other
        // TmspException passes through unchanged.
        if (ex.CodigoError == 1) {
          throw new TmspException("No fue posible generar la consulta. Verifique en el Reporteador que la consulta esté correctamente diseñada.", loExit, "TmspReporteNG.GetReporte");
        }
        else {
          throw;
        }
      }
      finally {
        FMutex.ReleaseMutex();
      }
			// Results are copied only after a successful read, so a failed run leaves the earlier
			// values in place.
			this.BodyReporte = loReader.BodyReporte;
			this.StyleReporte = loReader.StyleReporte;
			this.AnchoReporte = loReader.AnchoReporte;
		}

    /// <summary>
		/// Obtiene todos los parámetros de una consulta y los agrega a la lista Parametros.
		/// El nombre de la consulta debe haber sido asignada previamente a la propiedad NombreReporte del objeto.
		/// </summary>
		public void GetParamsReporte() {
			StringBuilder loBufferError = new StringBuilder(cErrorBufferSize);
			// Cleared before the lock is taken, so after any failure below Parametros is empty.
			Parametros.Clear();
			FMutex.WaitOne();
			try {
				Conectar();
				FStringBufferSize = GetRequiredBufferSize();
			}
			catch {
				Desconectar();
				FMutex.ReleaseMutex();
				throw;
			}
			StringBuilder loBufferTiposParam = new StringBuilder(FStringBufferSize);
			StringBuilder loBufferModifs = new StringBuilder(FStringBufferSize);
			StringBuilder loBufferNombresParam = new StringBuilder(FStringBufferSize);
			StringBuilder loBufferOprtrsParam = new StringBuilder(FStringBufferSize);
			StringBuilder loBufferValoresDef = new StringBuilder(FStringBufferSize);
			// Selects the report by name before its parameter list is requested.
			TmspLibReportes.SetReport(new StringBuilder(NombreReporte));
			TmspLibReportes.GetReportParamList(loBufferNombresParam, loBufferTiposParam, loBufferModifs, loBufferOprtrsParam, loBufferValoresDef);
			int loUltError = TmspLibReportes.GetLastError();
			// Codes 9, 13 and 14 get fixed messages, 0 is success, and any other code uses the
			// library's own description; each error path logs out and releases the lock first.
			switch (loUltError) {
				case 9:
					Desconectar();
					FMutex.ReleaseMutex();
					throw new TmspException(cMensajeRepBlanco, loUltError, this.GetType().ToString());
				case 13:
					Desconectar();
					FMutex.ReleaseMutex();
					throw new TmspException(cMensajeMultiplesVistasParamsPers, loUltError, this.GetType().ToString());
				case 14:
					Desconectar();
					FMutex.ReleaseMutex();
					throw new TmspException(cMensajeDosTiposParametros, loUltError, this.GetType().ToString());
				case 0: break;
				default:
					TmspLibReportes.GetLastErrorDescription(loBufferError);
					Desconectar();
					FMutex.ReleaseMutex();
					throw new TmspException(loBufferError.ToString(), loUltError, this.GetType().ToString());
			}
			Desconectar();
			FMutex.ReleaseMutex();
			// Five parallel '&'-separated lists, where position i in each one describes parameter
			// i. With names "Fecha&Cliente&" and types "TDate&TString&", each list has three
			// entries, and the empty third name is skipped.
			string[] loNombresParam = loBufferNombresParam.ToString().Split('&');
			string[] loTiposParam = loBufferTiposParam.ToString().Split('&');
			string[] loModifsParam = loBufferModifs.ToString().Split('&');
			string[] loValoresDef = loBufferValoresDef.ToString().Split('&');
			string[] loOperadores = loBufferOprtrsParam.ToString().Split('&');
			// A length mismatch is reported after the lock has already been released, so no
			// cleanup is needed here.
			if ((loNombresParam.Length != loTiposParam.Length) || (loNombresParam.Length != loModifsParam.Length)
				|| (loNombresParam.Length != loValoresDef.Length) || (loNombresParam.Length != loOperadores.Length)) {
				throw new TmspException("Error en la librería  de reportes, el número deparámetros y sus propiedades no coincide.", 1, "TmspReporteNG");
			}
			for (int i = 0; i < loNombresParam.Length; i++) {
				string loNombreParametro;
				string loTipoParametro;
				string loModifParametro;
				string loOperador;
				string loValor;
				try { loNombreParametro = loNombresParam[i]; }
				catch { loNombreParametro = string.Empty; }
				// Empty names, such as the piece after a trailing '&', produce no parameter.
				if (loNombreParametro != string.Empty) {
					try { loTipoParametro = loTiposParam[i]; }
					catch { loTipoParametro = string.Empty; }
					try { loModifParametro = loModifsParam[i]; }
					catch { loModifParametro = string.Empty; }
					try { loOperador = loOperadores[i]; }
					catch { loOperador = string.Empty; }
					try { loValor = loValoresDef[i]; }
					catch { loValor = string.Empty; }
					//Agregar parámetro
					TmspReporteNGParam loParam = new TmspReporteNGParam();
					// The call order below matters: ProcesarValorDefault reads TipoParam and,
					// through EsLista, TipoOperador, so type and operator must be set before the
					// default value.
					Parametros.Add(loParam);
					loParam.NombreParam = loNombreParametro;
					//Ver tipo 
					ProcesarTipo(loParam, loTipoParametro);
					ProcesarModificador(loParam, loModifParametro);
					ProcesarOperador(loParam, loOperador);
					ProcesarValorDefault(loParam, loValor);
				}
			}
		}
		/// <summary>
		/// A type string that is not recognized leaves TipoParam as it was.
		/// </summary>
		private static void ProcesarTipo(TmspReporteNGParam AParam, string ATipo) {
			switch (ATipo) {
				case "TString":
					AParam.TipoParam = TmspReporteNGParam.TmspReporteNGParamType.prmtypString;
					break;
				case "TDate":
					AParam.TipoParam = TmspReporteNGParam.TmspReporteNGParamType.prmtypDate;
					break;
				case "TTime":
					AParam.TipoParam = TmspReporteNGParam.TmspReporteNGParamType.prmtypTime;
					break;
				case "TDateTime":
					AParam.TipoParam = TmspReporteNGParam.TmspReporteNGParamType.prmtypDateTime;
					break;
				case "TDouble":
					AParam.TipoParam = TmspReporteNGParam.TmspReporteNGParamType.prmtypDouble;
					break;
				case "TInteger":
					AParam.TipoParam = TmspReporteNGParam.TmspReporteNGParamType.prmtypInteger;
					break;
				case "TSiNo":
					AParam.TipoParam = TmspReporteNGParam.TmspReporteNGParamType.prmtypSiNo;
					break;
			}
		}

		/// <summary>
		/// Only "i" and "t" are recognized; anything else, including an empty string, becomes the
		/// "none" modifier.
		/// </summary>
		private static void ProcesarModificador(TmspReporteNGParam AParam, string AModificador) {
			switch (AModificador) {
				case "i":
					AParam.TipoModificador = TmspReporteNGParam.TmspReporteNGParamModifier.prmmdfrImperativo;
					break;
				case "t":
					AParam.TipoModificador = TmspReporteNGParam.TmspReporteNGParamModifier.prmmdfrMostrarTodo;
					break;
				default:
					AParam.TipoModificador = TmspReporteNGParam.TmspReporteNGParamModifier.prmmdfrNinguno;
					break;
			}
		}

		/// <summary>
		/// An operator string that is not recognized leaves TipoOperador unchanged.
		/// </summary>
		private static void ProcesarOperador(TmspReporteNGParam AParam, string AOperador) {
			switch (AOperador) {
				case "=":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypIgual;
					break;
				case "<>":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypDiferente;
					break;
				case ">":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypMayor;
					break;
				case ">=":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypMayorOIgual;
					break;
				case "<":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypMenor;
					break;
				case "<=":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypMenorOIgual;
					break;
				case "como":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypComo;
					break;
				case "nocomo":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypNoComo;
					break;
				case "entre":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypEntre;
					break;
				case "noentre":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypNoEntre;
					break;
				case "enlista":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypEnLista;
					break;
				case "noenlista":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypNoEnLista;
					break;
				case "blanco":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypBlanco;
					break;
				case "noenblanco":
					AParam.TipoOperador = TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypNoEnBlanco;
					break;
			}
		}

		private void ProcesarValorDefault(TmspReporteNGParam AParam, string AValorDefault) {
			// An empty default leaves TieneValorDefault false and sets no value. A non-empty
			// default that fails to parse still counts as a default, stored as DateTime.MinValue
			// or 0.
			AParam.TieneValorDefault = false;
			if (AValorDefault != string.Empty) {
				AParam.TieneValorDefault = true;
				List<string> valores = new List<string>();
				switch (AParam.TipoParam) {
					case TmspReporteNGParam.TmspReporteNGParamType.prmtypDate:
						DateTime valorDate;
						try {
							// The null provider means the current culture is used for separators,
							// while the fixed pattern decides the field order.
							valorDate = DateTime.ParseExact(AValorDefault, "dd/MM/yyyy", null);
						} catch {
							valorDate = DateTime.MinValue;
						}
						if (EsLista(AParam)) {
							valores.Add(valorDate.ToString("dd/MM/yyyy"));
						} else {
							AParam.DateValue = valorDate;
						}
					break;
					case TmspReporteNGParam.TmspReporteNGParamType.prmtypDateTime:
						DateTime valorDateTime;
						try {
							valorDateTime = DateTime.ParseExact(AValorDefault, "dd/MM/yyyy HH:mm:ss", null);
						} catch {
							valorDateTime = DateTime.MinValue;
						}
						if (EsLista(AParam)) {
							valores.Add(valorDateTime.ToString("dd/MM/yyyy HH:mm:ss"));
						} else {
							AParam.DateTimeValue = valorDateTime;
						}
					break;
					case TmspReporteNGParam.TmspReporteNGParamType.prmtypTime:
						DateTime valorTime;
						try {
							// A time alone does not match the pattern, so a fixed date is put in
							// front: "14:30:00" parses to 14:30 on that day, and only the time is
							// used afterwards.
							valorTime = DateTime.ParseExact("01/01/1900 " + AValorDefault, "dd/MM/yyyy HH:mm:ss", null);
						} catch {
							valorTime = DateTime.MinValue;
						}
						if (EsLista(AParam)) {
							valores.Add(valorTime.ToString("HH:mm:ss"));
						} else {
							AParam.TimeValue = valorTime;
						}
					break;
					case TmspReporteNGParam.TmspReporteNGParamType.prmtypDouble:
						double valorDouble;
						try {
							// Parsing and list formatting both use the current culture, so the
							// decimal separator follows the server's culture settings.
							valorDouble = double.Parse(AValorDefault);
						} catch {
							valorDouble = 0;
						}
						if (EsLista(AParam)) {
							valores.Add(valorDouble.ToString(CultureInfo.CurrentCulture));
						} else {
							AParam.DoubleValue = valorDouble;
						}
					break;
					case TmspReporteNGParam.TmspReporteNGParamType.prmtypInteger:
						int valorInt;
						try {
							valorInt = int.Parse(AValorDefault);
						} catch {
							valorInt = 0;
						}
						if (EsLista(AParam)) {
							valores.Add(valorInt.ToString(CultureInfo.CurrentCulture));
						} else {
							AParam.IntValue = valorInt;
						}
					break;
					case TmspReporteNGParam.TmspReporteNGParamType.prmtypString:
						// For list operators, the single default becomes a one-element list
						// written in the same format it was parsed with; otherwise it goes into
						// the typed value property.
						if (EsLista(AParam)) {
							valores.Add(AValorDefault);
						} else {
							AParam.StringValue = AValorDefault;
						}
					break;
				}
				// ListValues is replaced only for list operators; for TSiNo or an unknown type the
				// list stays empty even though TieneValorDefault is true.
				if (EsLista(AParam)) AParam.ListValues = valores;
			}
		}

		private bool EsLista(TmspReporteNGParam AParametro) {
			// Only "in list" and "not in list" take list values.
			if ((AParametro.TipoOperador == TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypEnLista) 
				|| (AParametro.TipoOperador == TmspReporteNGParam.TmspReporteNGOperatorType.oprtrtypNoEnLista))
				return true;
			else
				return false;
		}

    /// <summary>
    /// Inicializa los parámetros
    /// </summary>
    public void Inicializar() {
			// Defaults for the role, database path and server. Usuario, Password, EmpresaId and
			// NombreSis stay unset, so Conectar rejects the object until they are assigned.
			// Calling this again also discards Parametros.
			RolBD = "USUARIO_ZENNEREX";
			DBPath = @"C:\Zennerex datos";
			Server = "localhost";
			Parametros = new List<TmspReporteNGParam>();
			ParametrosRecuperadosDeRegistry = false;
		}

		/// <summary>
		/// Detiene el timer de timeout
		/// </summary>
		private void StopTimer(){
		    // Disables the timer before disposing it; it is called both from the callback thread
		    // and from the request thread.
		    FTimer.Change(Timeout.Infinite, Timeout.Infinite);
		    FTimer.Dispose();
		}

		/// <summary>
		/// Se ejecuta en caso de timeout del reporte.
		/// </summary>
		/// <param name="state"></param>
		private void TimerCallback(Object state) {
			// Runs on a thread-pool thread after TimeoutValue milliseconds. The flag is set before
			// Kill so that when WaitForExit returns, ExeGenerarReporte sees the timeout.
			StopTimer();
			FOcurreTimeout = true;
			FProcess.Kill();
		}

		/// <summary>
		/// Arranca el timer para timeout en la búsqueda.
		/// </summary>
		private void StartTimer() {
			// Fires once (period Infinite); the state argument is not read by the callback.
			FTimer = new System.Threading.Timer(new System.Threading.TimerCallback(TimerCallback), HttpContext.Current, TimeoutValue, Timeout.Infinite);
		}

		private void BorrarArchivosTemporales(string ACarpetaTrabajo) {
			// Deletes this user's leftover files before a run, so a file from an earlier run
			// cannot be read as this run's output.
			foreach (string loArchivo in Directory.GetFiles(ACarpetaTrabajo, cPrefijoArchivos+this.Usuario+"*.*")) {
				File.Delete(loArchivo);
			}
		}

		private int ExeGenerarReporte(string ARutaReporte, string AParams, string AModificadores) {
			var loStartInfo = new ProcessStartInfo();
			// Needs a current HTTP request: the executable is looked up in the application's "exe"
			// folder and run with "Temporal" as its working directory.
			var loRutaExpReportes = Path.Combine(System.Web.HttpContext.Current.Request.PhysicalApplicationPath, "exe");
			// Each value is quoted separately, in this fixed order: user, password, path, server,
			// role, company, output file, report name, system name, parameter values, modifiers.
			string loParamsEj = " " + ArgumentoLineaComandos(this.Usuario) + " " + ArgumentoLineaComandos(this.Password) + " "
				+ ArgumentoLineaComandos(this.DBPath) + " " + ArgumentoLineaComandos(this.Server) + " " + ArgumentoLineaComandos(this.RolBD) + " " + ArgumentoLineaComandos(this.EmpresaId.ToString()) + " "
				+ ArgumentoLineaComandos(ARutaReporte) + " " + ArgumentoLineaComandos(NombreReporte) + " " + ArgumentoLineaComandos(this.NombreSis) 
				+ " " + ArgumentoLineaComandos(AParams) + " " + ArgumentoLineaComandos(AModificadores);            
			loStartInfo.Arguments = loParamsEj;
			loStartInfo.UseShellExecute = true;
			loStartInfo.FileName = Path.Combine(loRutaExpReportes, cNombreEjecutable);
			loStartInfo.WorkingDirectory = Path.Combine(System.Web.HttpContext.Current.Request.PhysicalApplicationPath, "Temporal");
			// The timer starts just before the process, so the timeout covers startup as well as
			// the run.
			StartTimer();
			using (FProcess = Process.Start(loStartInfo)) {
				FProcess.WaitForExit();
				// On timeout the callback has already stopped the timer and killed the process, so
				// -1 is returned without reading the exit code.
				if (FOcurreTimeout) return -1;
				StopTimer();
				return FProcess.ExitCode;
			}
		}

		/// <summary>
		/// Encierra un valor entre comillas como un solo argumento de línea de comandos.
		/// </summary>
		private static string ArgumentoLineaComandos(string AValor) {
			// Quotes one argument so that the standard Windows argument parser reads it back
			// unchanged. Backslashes matter only before a quote: a run of n backslashes before an
			// embedded quote becomes 2n+1 backslashes plus the quote, and trailing backslashes are
			// doubled before the closing quote. For example, C:\dir\ becomes "C:\dir\\", a\"b
			// becomes "a\\\"b", and null becomes "".
			var loResult = new StringBuilder("\"");
			int loBarras = 0;
			foreach (char c in AValor ?? string.Empty) {
				if (c == '\\') {
					loBarras++;
					continue;
				}
				if (c == '"') {
					loResult.Append('\\', loBarras * 2 + 1);
					loResult.Append('"');
				} else {
					loResult.Append('\\', loBarras);
					loResult.Append(c);
				}
				loBarras = 0;
			}
			loResult.Append('\\', loBarras * 2);
			loResult.Append('"');
			return loResult.ToString();
		}

		#endregion
	}
}
