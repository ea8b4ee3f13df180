using System;

namespace Evveto.Licencias.Dominio.Entidades
{
  /// <summary>
  /// Licence serial as stored in LicenciaSerial, bound to one machine; after a read, serial and
  /// machine fields hold decrypted text.
  /// </summary>
  public class SerialClienteEnt
  {
    /// <summary>
    /// Identificador único de registro de Serial cliente
    /// </summary>
    public virtual int serialCodigo { get; set; }
    /// <summary>
    /// Licencia serial del cliente
    /// </summary>
    public virtual string serial { get; set; }
    /// <summary>
    /// Fecha en que se creó el serial misono
    /// </summary>
    public virtual DateTime fechaCreacion { get; set; }
    /// <summary>
    /// Identificador del equipo donde se estallo la licencia asignada
    /// </summary>
    public virtual string equipoIdentificacion { get; set; }
    /// <summary>
    /// Descripción del equipo donde se esalo la licencia asignada. Puede ser el nombre del Puesto en la Red, por ejemplo.
    /// </summary>
    public virtual string equipoDescripcion { get; set; }
    /// <summary>
    /// Fecha de la última asignación del serial
    /// </summary>
    public virtual DateTime fechaAsignacion { get; set; }
    /// <summary>
    /// Number of times the serial was reassigned to another machine.
    /// </summary>
    public virtual int cantidadReAsignacion { get; set; }
    public virtual int usuarioCodigo { get; set; }
    /// <summary>
    /// After a read, a stored date on or before 12/31/1899 comes back from SQL as null and is
    /// mapped by ReaderToDateTime.
    /// </summary>
    public virtual DateTime fechaVencimiento { get; set; }

    /// <summary>
    /// Zero serialCodigo and empty strings stand for "not found" in the lookup methods of
    /// SerialClienteDbo.
    /// </summary>
    public SerialClienteEnt()
    {
      serialCodigo = 0;
      serial = "";
      fechaCreacion = DateTime.Now;
      equipoIdentificacion = "";
      equipoDescripcion = "";
      fechaAsignacion = DateTime.Now;
      cantidadReAsignacion = 0;
      usuarioCodigo = 0;
      fechaVencimiento = DateTime.Now;
    }

  }
}
