/*
 * Holds one serial together with its company, state, reassignment count and validity days. The
 * constructor starts the numbers at 0, the strings empty, the state at EstadoSerial.None and
 * fechaCreacion at the moment of construction.
 */
using System;

namespace Evveto.Licencias.Dominio.Entidades
{
  public class SerialEnt
  {
    public virtual int serialCodigo { get; set; }
    public virtual int empresaCodigo { get; set; }
    public virtual string identificador { get; set; }
    public virtual string serial { get; set; }
    public virtual DateTime fechaCreacion { get; set; }
    public virtual int usuarioCodigo { get; set; }
    public virtual EstadoSerial estadoSerialCodigo { get; set; }
    public virtual int cantidadReAsignacion { get; set; }
    public virtual int diasDeVigencia { get; set; }

    public SerialEnt()
    {
      serialCodigo = 0;
      empresaCodigo = 0;
      identificador = "";
      serial = "";
      // DateTime.Now gives local time, so a new object is stamped when it is built, not when it is
      // saved.
      fechaCreacion = DateTime.Now;
      usuarioCodigo = 0;
      estadoSerialCodigo = EstadoSerial.None;
      cantidadReAsignacion = 0;
      diasDeVigencia = 0;
    }
  }
}
