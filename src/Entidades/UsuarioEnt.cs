/*
 * Holds a user's company, code, names and login. The constructor sets every string to empty, so
 * nombreCompleto works on a fresh object.
 */
using System;

namespace Evveto.Licencias.Dominio.Entidades
{
  public class UsuarioEnt
  {
    public int empresaCodigo { get; set; }
    public int usuarioCodigo { get; set; }
    public string identificador { get; set; }
    public string nombre { get; set; }
    public string apellido { get; set; }
    public string loginId { get; set; }
    public string loginPassword { get; set; }

    public virtual string nombreCompleto 
    {
      get {
        // Trims each part and joins them with one space: "  A " and "B  " give "A B". A null
        // nombre or apellido throws.
        return this.nombre.Trim() + " " + this.apellido.Trim();
      }
    }

    public UsuarioEnt()
    {
      empresaCodigo = 0;
      usuarioCodigo = 0;
      identificador = "";
      nombre = "";
      apellido = "";
      loginId = "";
      loginPassword = "";
    }
  }
}
