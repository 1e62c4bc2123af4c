using System;
using System.Text;
using System.Runtime.InteropServices;

namespace PelvoMex
{
    /// <summary>
    /// Clase para las llamdas a los métodos de la DLL ApiMspLibReportes.dll escrita en C++.
    /// Para C# los  tipos de datos en C++ *.CHAR se usan los tipo StringBuilder.
    /// </summary>
    public class TmspLibReportes
    {
        #region Métodos de la DLL ApiMspLibReportes.dll
        /// <summary>
        /// Regresa el código de error de la última operación realizada.
        /// </summary>
        /// <returns>
        /// Int32 Código de error de la última operación realizada.
        /// </returns>
        [DllImport("ApiMspLibReportes.dll", SetLastError = true)]
        public static extern Int32 GetLastError();

        /// <summary>
        /// Retorna la descripción del último error producido.
        /// </summary>
        /// <param name="ADescError">
        /// [Char]: Parámetro de salida. Descripción del error de la última operación.
        /// </param>
        [DllImport("ApiMspLibReportes.dll", SetLastError = true)]
        public static extern void GetLastErrorDescription(StringBuilder ADescError);

        /// <summary>
        /// Obtiene el tamaño requerido del buffer a pasar para usar los métodos del API.
        /// </summary>
        [DllImport("ApiMspLibReportes.dll", SetLastError = true)]
        public static extern Int32 GetRequiredBufferSize();

        /// <summary>
        /// Inicializa las variables que se utilizarán para conectarse a ala base de datos MSP5.
        /// </summary>
        /// <param name="ADataBasePath">
        /// [Char]: Ruta de la base de datos contable (Ej. 'd:/databases/mingen').
        /// </param>
        /// <param name="AServer">
        /// [Char]: Nombre del servidor de base de datos local (Ej. 'local_server').
        /// </param>
        /// <param name="AEmpresaId">
        /// [Int32]: Identificador de la empresa.
        /// </param>
        /// <param name="AUsuario">
        /// [Char]: Nombre de usuario para conectarse a la bd.
        /// </param>
        /// <param name="APassword">
        /// [Char]: Contraseña para conectarse a la bd.
        /// </param>
        /// <param name="ARolBD">
        /// [Char]: Rol que se utilizara para conectarse a la base de datos (ES requerido por firebird).
        /// </param>
        [DllImport("ApiMspLibReportes.dll", SetLastError = true)]
        public static extern void Login(StringBuilder ADataBasePath, StringBuilder AServer, Int32 AEmpresaId, 
                StringBuilder AUsuario, StringBuilder APassword, StringBuilder ARolBD);
  
        /// <summary>
        /// Libera los recursos dinámicos de memoria utilizados en el api de conexión.
        /// </summary>
        [DllImport("ApiMspLibReportes.dll", SetLastError = true)]
        public static extern void Logout();

        /// <summary>
        /// Obtiene la lista de reportes almacenados en la base de datos de administrador de reportes.
        /// Toda la lista de reportes va separada por punto y coma (;). Además, la información de cada reporte se separa
        /// por un delimitador de coma (,) para obtener el id del reporte, nombre del reporte, descripción y descripción de su subreporte.
        /// Ej. 1,Reporte 1,Estado de cuenta por cliente,Subreporte de Estado de cuenta;
        /// </summary>
        /// <param name="AReportes">
        /// [Char]: Parámetro de salida. Reportes almacenados.
        /// </param>
        [DllImport("ApiMspLibReportes.dll", SetLastError = true)]
        public static extern void GetReportList(StringBuilder AReportes);

        /// <summary>
        /// Obtiene la lista de los parámetros de un reporte.
        /// </summary>
        /// <param name="ANombresParametros">
        /// [Char]: Parámetro de salida. Lista de los nombres de los parámetros del reporte. Cada nombre esta separado por (;).
        /// </param>
        /// <param name="ATiposParametros">
        /// [Char]: Parámetro de salida. Lista de los tipos de los parámetros del reporte. Cada tipo esta separado por (;).
        /// </param>
        /// <param name="AModificadoresParams">
        /// [Char]: Parámetro de salida. Lista de los modificadores de los parámetros del reporte. Cada modificador esta separado por (;).
        /// </param>
        /// <param name="AValoresDefaultParams">
        /// [Char]: Parámetro de salida. Lista de los valores por defecto de los parámetros del reporte. Cada valor esta separado por (;).
        /// </param>
        /// <param name="AOperadoresParams">
        /// [Char]: Parámetro de salida. Lista de los operadores de los parámetros del reporte. Cada valor esta separado por (;).
        /// </param>
        [DllImport("ApiMspLibReportes.dll", SetLastError = true)]
        public static extern void GetReportParamList(StringBuilder ANombresParametros, StringBuilder ATiposParametros,
                                                    StringBuilder AModificadoresParams, StringBuilder AValoresDefaultParams, StringBuilder AOperadoresParams);

        /// <summary>
        /// Establece el reporte a mostrar en la previsualización. Antes de enviar el reporte a la previsualización
        /// la cadena del reporte es encriptada.
        /// </summary>
        /// <param name="AReport">
        /// [Char]: Reporte a mostrar en la previsualización.
        /// </param>
        [DllImport("ApiMspLibReportes.dll", SetLastError = true)]
        public static extern void SetReport(StringBuilder AReport);

        #endregion
    }
}
