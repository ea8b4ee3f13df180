/*
 * Turns an XML document of serial records back into SerialClienteEnt objects, reading each field
 * of a record by its tag name. Any failure while reading, such as a missing element or a number
 * that does not parse, is rethrown as an ApplicationException that wraps the cause.
 */
using Evveto.Licencias.Dominio.Entidades;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Evveto.Licencias.Dominio.Aplicacion
{
	public class DeserealizarSerial
	{
		public static List<SerialClienteEnt> ObtnerXml(XmlDocument xml)
		{
			List<SerialClienteEnt> listaSerial = new List<SerialClienteEnt>();
			try
			{
				XmlNodeList xNodo = xml.GetElementsByTagName("serial");
				// Only the first 'serial' element is searched, and each 'Serial' child becomes one
				// entity. If no such element exists, the call on the null first item throws and
				// the error is wrapped below.
				XmlNodeList xL_lista = ((XmlElement)xNodo[0]).GetElementsByTagName("Serial");
				foreach (XmlElement ser in xL_lista)
				{
					SerialClienteEnt serial = new SerialClienteEnt();

					serial.serialCodigo = Convert.ToInt32(ser.GetElementsByTagName("serialCodigo").Item(0).InnerText);
					serial.serial = ser.GetElementsByTagName("serial").Item(0).InnerText;

					string fecha = ser.GetElementsByTagName("fechaCreacion").Item(0).InnerText;
					// Starts from the current time, so a date that cannot be parsed still leaves a
					// value.
					serial.fechaCreacion = DateTime.Now;
					if (DateTime.TryParse(fecha, out DateTime _fechaCreacion))
					{
						serial.fechaCreacion = _fechaCreacion;
					}
					serial.cantidadReAsignacion = Convert.ToInt32(ser.GetElementsByTagName("cantidadReAsignacion").Item(0).InnerText);

					// Days of validity become an absolute expiry counted from the moment of
					// reading. For example, 30 gives now plus 30 days, while zero or a negative
					// number gives the fixed date below.
					int del = Convert.ToInt32(ser.GetElementsByTagName("diasDeVigencia").Item(0).InnerText);
					if (del <= 0)
						serial.fechaVencimiento = new DateTime(1899, 12, 30, 23, 0, 0);
					else
						serial.fechaVencimiento = DateTime.Now.AddDays(del);

					listaSerial.Add(serial);
				}
				return listaSerial;
			}
			catch (XmlException ex)
			{
				throw new ApplicationException("No se pudo deserealizar el documento", ex);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("No se pudo deserealizar el documento", ex);
			}
		}
	}
}
