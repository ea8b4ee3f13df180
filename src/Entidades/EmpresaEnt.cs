/*
 * Holds one Empresa row. The constructor sets code 0 and empty strings, which EmpresaDbo lookups
 * return when nothing matches.
 */
namespace Evveto.Licencias.Dominio.Entidades
{
  public class EmpresaEnt
  {
    public int empresaCodigo { get; set; }
    public string identificador { get; set; }
    public string nombre { get; set; }
    public string contacto { get; set; }
    public string telefono { get; set; }

    public EmpresaEnt()
    {
      empresaCodigo = 0;
      identificador = "";
      nombre = "";
      contacto = "";
      telefono = "";
    }
  }
}
