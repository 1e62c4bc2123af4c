/*
 * Declares a contract that turns a TmspMenuConsultas into a menu string.
 */
namespace PelvoMex
{
  public interface ImspBuilderMenuConsPredis
  {
    string GetMenu(TmspMenuConsultas AMenuConsultas);
  }
}
