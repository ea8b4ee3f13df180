/*
 * Builds XML text for serial records by joining strings, in the element layout that
 * DeserealizarSerial reads. A root 'serial' element holds one 'Serial' element per record.
 */
using Evveto.Licencias.Dominio.Entidades;
using System;
using System.Collections.Generic;

namespace Evveto.Licencias.Dominio.Aplicacion
{
	public class SerializarSerial
	{
		public static string GenerarXml(List<SerialEnt> listaSerial)
		{
			try
			{
				string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?> " + Environment.NewLine +
							" <serial> " + Environment.NewLine;
				foreach (SerialEnt serial in listaSerial)
				{
					// The date uses the yyyy/MM/dd HH:mm:ss pattern, and the reader falls back to
					// the current time if it cannot parse it. diasDeVigencia is written as a day
					// count, which the reader turns into an expiry date.
					xml += "   <Serial> " + Environment.NewLine +
							"       <serialCodigo>" + serial.serialCodigo.ToString() + "</serialCodigo> " + Environment.NewLine +
							"       <serial>" + serial.serial + "</serial> " + Environment.NewLine +
							"       <fechaCreacion>" + serial.fechaCreacion.ToString("yyyy/MM/dd HH:mm:ss") + "</fechaCreacion> " + Environment.NewLine +
							"       <cantidadReAsignacion>" + serial.cantidadReAsignacion.ToString() + "</cantidadReAsignacion> " + Environment.NewLine +
							"       <diasDeVigencia>" + serial.diasDeVigencia.ToString() + "</diasDeVigencia> " + Environment.NewLine +
							"   </Serial> " + Environment.NewLine;
				}
				xml += "</serial> ";
				return xml;
			}
			catch (Exception ex)
			{
				throw new ApplicationException("No se pudo generar los datos", ex);
			}
		}
	}
}
