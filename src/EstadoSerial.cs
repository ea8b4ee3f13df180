/*
 * Possible states of a serial, with None as the zero default.
 */
namespace Evveto.Licencias.Dominio
{
	public enum EstadoSerial { None = 0, Generado = 1, Pendiente = 2, Nulo = 3 }
}
