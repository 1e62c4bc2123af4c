/*
 * Réplica de la biblioteca nativa de reportes del fabricante (ApiMspLibReportes.dll), que no se puede obtener.
 * Trabaja sobre el almacén de reportes: la carpeta DBPath, con un archivo <reporte>.rep por reporte; su primer renglón
 * es el título (un archivo vacío es un reporte en blanco) y cada renglón siguiente un parámetro
 * NOMBRE|TIPO|MODIFICADOR|OPERADOR|DEFAULT. Las listas que regresa van separadas por '&'.
 * Se compila con gcc en libApiMspLibReportes.so junto a los ensamblados que la llaman (ApiMspLibReportes.targets).
 */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define cErrSinCarpeta 1
#define cErrSinReporte 2
#define cErrRepBlanco 9
#define cErrDosTiposParametros 14

static char GCarpeta[4096];
static char GReporte[1024];
static int GConectado = 0;
static int GError = 0;
static char GDescError[1024];

static void Error(int ACodigo, const char *AFormato, const char *ADato)
{
  GError = ACodigo;
  snprintf(GDescError, sizeof(GDescError), AFormato, ADato);
}

static int Conectado(void)
{
  if (!GConectado) {
    Error(cErrSinCarpeta, "No se ha conectado a la base de datos de reportes.%s", "");
    return 0;
  }
  GError = 0;
  return 1;
}

/* Los nombres de archivo .rep de la carpeta, con su tamaño; regresa el número que halló o -1 si no abre la carpeta. */
static int RecorrerReportes(void (*AVisitar)(const char *ANombre, size_t ALargoNombre, long ATamanio, void *ADato), void *ADato)
{
  DIR *LCarpeta = opendir(GCarpeta);
  struct dirent *LEntrada;
  int LCuenta = 0;
  if (LCarpeta == NULL) {
    Error(cErrSinCarpeta, "La carpeta de la base de datos de reportes no existe: %s", GCarpeta);
    return -1;
  }
  while ((LEntrada = readdir(LCarpeta)) != NULL) {
    size_t LLargo = strlen(LEntrada->d_name);
    char LRuta[8192];
    struct stat LInfo;
    if (LLargo <= 4 || strcmp(LEntrada->d_name + LLargo - 4, ".rep") != 0) continue;
    snprintf(LRuta, sizeof(LRuta), "%s/%s", GCarpeta, LEntrada->d_name);
    if (stat(LRuta, &LInfo) != 0 || !S_ISREG(LInfo.st_mode)) continue;
    AVisitar(LEntrada->d_name, LLargo - 4, (long)LInfo.st_size, ADato);
    LCuenta++;
  }
  closedir(LCarpeta);
  return LCuenta;
}

void Login(char *ADataBasePath, char *AServer, int AEmpresaId, char *AUsuario, char *APassword, char *ARolBD)
{
  struct stat LInfo;
  GConectado = 0;
  if (stat(ADataBasePath, &LInfo) != 0 || !S_ISDIR(LInfo.st_mode)) {
    Error(cErrSinCarpeta, "La carpeta de la base de datos de reportes no existe: %s", ADataBasePath);
    return;
  }
  snprintf(GCarpeta, sizeof(GCarpeta), "%s", ADataBasePath);
  GConectado = 1;
  GError = 0;
}

void Logout(void)
{
  GConectado = 0;
  GError = 0;
}

void SetReport(char *AReport)
{
  snprintf(GReporte, sizeof(GReporte), "%s", AReport);
  GError = 0;
}

int GetLastError(void)
{
  return GError;
}

void GetLastErrorDescription(char *ADescError)
{
  strcpy(ADescError, GError == 0 ? "" : GDescError);
}

static void SumarTamanios(const char *ANombre, size_t ALargoNombre, long ATamanio, void *ADato)
{
  long *LTamanios = ADato;
  LTamanios[0] += (long)ALargoNombre + 1;
  if (ATamanio > LTamanios[1]) LTamanios[1] = ATamanio;
}

/* La lista de reportes ocupa sus nombres y separadores; cada lista de parámetros cabe en el archivo de su reporte. */
int GetRequiredBufferSize(void)
{
  long LTamanios[2] = { 0, 0 };
  if (!Conectado() || RecorrerReportes(SumarTamanios, LTamanios) < 0) return 0;
  return (int)(LTamanios[0] > LTamanios[1] ? LTamanios[0] : LTamanios[1]) + 1;
}

static void AgregarNombre(const char *ANombre, size_t ALargoNombre, long ATamanio, void *ADato)
{
  strncat(ADato, ANombre, ALargoNombre);
  strcat(ADato, "&");
}

void GetReportList(char *AReportes)
{
  AReportes[0] = '\0';
  if (Conectado()) RecorrerReportes(AgregarNombre, AReportes);
}

/* Los buffers en el orden en que TmspReporteNG.GetParamsReporte los pasa. */
void GetReportParamList(char *ANombres, char *ATipos, char *AModificadores, char *AOperadores, char *AValoresDefault)
{
  char *LListas[5] = { ANombres, ATipos, AModificadores, AOperadores, AValoresDefault };
  char LRuta[8192];
  char LRenglon[4096];
  int LAutoBusqueda = 0, LPersonalizados = 0, LRenglones = 0, i;
  FILE *LArchivo;
  for (i = 0; i < 5; i++) LListas[i][0] = '\0';
  if (!Conectado()) return;
  snprintf(LRuta, sizeof(LRuta), "%s/%s.rep", GCarpeta, GReporte);
  LArchivo = fopen(LRuta, "r");
  if (LArchivo == NULL) {
    Error(cErrSinReporte, "El reporte '%s' no existe.", GReporte);
    return;
  }
  while (fgets(LRenglon, sizeof(LRenglon), LArchivo) != NULL) {
    char *LCampo = LRenglon;
    if (LRenglones++ == 0) continue;  /* el título */
    LRenglon[strcspn(LRenglon, "\r\n")] = '\0';
    if (LRenglon[0] == '\0') continue;
    if (LRenglon[0] == ':') LPersonalizados = 1; else LAutoBusqueda = 1;
    for (i = 0; i < 5; i++) {
      size_t LLargo = strcspn(LCampo, "|");
      strncat(LListas[i], LCampo, LLargo);
      strcat(LListas[i], "&");
      LCampo += LLargo;
      if (*LCampo == '|') LCampo++;
    }
  }
  fclose(LArchivo);
  if (LRenglones == 0)
    Error(cErrRepBlanco, "El reporte '%s' está en blanco.", GReporte);
  else if (LAutoBusqueda && LPersonalizados)
    Error(cErrDosTiposParametros, "El reporte '%s' mezcla parámetros de auto-búsqueda y parámetros personalizados.", GReporte);
}
