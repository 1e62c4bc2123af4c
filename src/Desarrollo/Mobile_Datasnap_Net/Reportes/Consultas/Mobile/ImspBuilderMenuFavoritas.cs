/*
 * Declares a contract that turns a TpelvoMexFavoritas into a menu string.
 */
namespace PelvoMex
{
  public interface ImspBuilderMenuFavoritas
  {
    string GetMenu(TpelvoMexFavoritas AConsultasFavoritas);
  }
}
