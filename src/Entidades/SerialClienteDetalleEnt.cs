using System;

namespace Evveto.Licencias.Dominio.Entidades
{
  /// <summary>
  /// One machine assignment of a serial; serialCodigo links it to its parent serial.
  /// </summary>
  public class SerialClienteDetalleEnt
  {
    /// <summary>
    /// Identificador único del detalle
    /// </summary>
    public virtual int serialDetalleCodigo { get; set; }
    /// <summary>
    /// Código del serial al que pertenece el detalle
    /// </summary>
    public virtual int serialCodigo { get; set; }
    /// <summary>
    /// Identificador del equipo
    /// </summary>
    public virtual string equipoIdentificacion { get; set; }
    /// <summary>
    /// Machine description, in the same form as equipoIdentificacion.
    /// </summary>
    public virtual string equipoDescripcion { get; set; }
    /// <summary>
    /// Fecha en que se asignó la licencia a ese equipo
    /// </summary>
    public virtual DateTime fechaAsignacion { get; set; }
    /// <summary>
    /// Usuario que registró el detalle
    /// </summary>
    public virtual int usuarioCodigo { get; set; }

    /// <summary>
    /// Defaults mark an unsaved detail: codes 0, empty text, assignment date set to creation time.
    /// </summary>
    public SerialClienteDetalleEnt()
    {
      serialDetalleCodigo = 0;
      serialCodigo = 0;
      equipoIdentificacion = "";
      equipoDescripcion = "";
      fechaAsignacion = DateTime.Now;
      usuarioCodigo = 0;
    }
  }
}
