/*
 * Business layer for client serials, built over one SerialClienteDbo. Registrar raises expiry
 * dates below a fixed floor up to that floor, then chooses update or insert by looking the code up
 * in the database. RegistrarLista stamps each item with the current user's code and encrypts the
 * serial and any non-empty equipment fields with Cifrado. It then saves each item through
 * Registrar.
 */
using System;
using System.Collections.Generic;
using Evveto.Licencias.Dominio.Entidades;
using Evveto.Licencias.Dominio.Datos;
using Evveto.FrameWork.Utilidad;

namespace Evveto.Licencias.Dominio.Aplicacion
{
	public class SerialClienteGestor : IDisposable
	{
		private SerialClienteDbo objDbo;
		public SerialClienteGestor()
		{
			objDbo = new SerialClienteDbo();
		}
		~SerialClienteGestor()
		{
			Dispose();
		}

		//FUNCIONES
		public List<SerialClienteEnt> ObtenerLista()
		{
			return objDbo.ObtenerLista();
		}
		public SerialClienteEnt ValidarSerial(string licencia)
		{
			// There is no argument check here, so the licence string goes to the data layer as
			// given.
			return objDbo.ValidarSerial(licencia);
		}
		public SerialClienteEnt ObtenerPorCodigo(int serialCodigo)
		{
			if (serialCodigo <= 0) throw new ApplicationException("Debe especificar el código.");
			return objDbo.ObtenerPorCodigo(serialCodigo);
		}
		public SerialClienteEnt ObtenerPorSeriaYequipoId(string serial,string equipoIdentificacion)
		{
			if (string.IsNullOrEmpty(serial)) throw new ApplicationException("Debe especificar el serial.");
			if (string.IsNullOrEmpty(equipoIdentificacion)) throw new ApplicationException("Debe especificar el Id del Equipo.");
			return objDbo.ObtenerPorSeriaYequipoId(serial,equipoIdentificacion);
		}

		public SerialClienteEnt ObtenerNuevo()
		{
			SerialClienteEnt item = new SerialClienteEnt();
			return item;
		}

		public void Registrar(SerialClienteEnt obj)
		{
			// Expiry dates earlier than the fixed date in the constructor below are raised to it
			// before saving. For example, DateTime.MinValue becomes that date.
			if(obj.fechaVencimiento < new DateTime(1899, 12, 30))
				obj.fechaVencimiento= new DateTime(1899, 12, 30);

			// Existence is decided by a database lookup, not by the sign of the code. A positive
			// code with no matching row is therefore inserted.
			if (objDbo.ObtenerPorCodigo(obj.serialCodigo).serialCodigo > 0)
				objDbo.Actualiza(obj);
			else
				objDbo.CrearNuevo(obj);
		}
		public void RegistrarLista(List<SerialClienteEnt> lista)
		{
			UsuarioEnt usuario = new UsuarioEnt();

			// When there is no current user, the code of a new UsuarioEnt is used.
			if (Global.currentUsuer != null)
				usuario = Global.currentUsuer;

			foreach (var item in lista)
			{
				item.usuarioCodigo = usuario.usuarioCodigo;

				// Items in the list are changed in place, so after the call their serial and
				// equipment fields hold the encrypted text.
				item.serial = Cifrado.Encriptar(item.serial, "CLAVE_CIFRADO_PLACEHOLDER");
				if(!string.IsNullOrEmpty(item.equipoIdentificacion))
					item.equipoIdentificacion = Cifrado.Encriptar(item.equipoIdentificacion, "CLAVE_CIFRADO_PLACEHOLDER");
				if (!string.IsNullOrEmpty(item.equipoDescripcion))
					item.equipoDescripcion = Cifrado.Encriptar(item.equipoDescripcion, "CLAVE_CIFRADO_PLACEHOLDER");
				Registrar(item);
			}
		}
		public bool Borrar(int SerialClienteCodigo)
		{
			if (SerialClienteCodigo <= 0) throw new ApplicationException("Debe especificar el código.");
			objDbo.Borrar(SerialClienteCodigo);
			return true;
		}


		#region IDisposable Members
		public void Dispose()
		{
			if (objDbo != null) objDbo = null;
		}
		#endregion
	}
}
