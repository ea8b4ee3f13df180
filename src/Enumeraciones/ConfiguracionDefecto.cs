/*
 * Groups three string constants that callers reference by name instead of repeating the literals.
 */
namespace Evveto.Licencias.Dominio.Enumeraciones
{
  public class ConfiguracionDefecto
  {
    public const string AutorizarAnulacion = "PDAAUTNUL";
    public const string ProyectarMora = "PDAPROMOR";
    public const string AjusteDePda = "PDAAJUSTE";
  }
}
