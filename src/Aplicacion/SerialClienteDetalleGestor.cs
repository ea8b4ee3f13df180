/*
 * Business layer for client serial detail rows that forwards reads, saves and deletes to one
 * SerialClienteDetalleDbo after checking codes. Registrar inserts when serialDetalleCodigo is zero
 * or less and updates otherwise.
 */
using System;
using System.Collections.Generic;
using Evveto.Licencias.Dominio.Entidades;
using Evveto.Licencias.Dominio.Datos;
using System.Security.Cryptography;


namespace Evveto.Licencias.Dominio.Aplicacion
{
	public class SerialClienteDetalleGestor : IDisposable
	{
		private SerialClienteDetalleDbo objDbo;
		public SerialClienteDetalleGestor()
		{
			objDbo = new SerialClienteDetalleDbo();
		}
		~SerialClienteDetalleGestor()
		{
			Dispose();
		}

		//FUNCIONES
		public List<SerialClienteDetalleEnt> ObtenerLista()
		{
			return objDbo.ObtenerLista();
		}
		public SerialClienteDetalleEnt ObtenerPorCodigo(int SerialClienteCodigo)
		{
			// Unlike Borrar, a bad code here raises ArgumentException with the parameter name, so
			// a caller that catches only ApplicationException will not catch it.
			if (SerialClienteCodigo <= 0) throw new ArgumentException("Debe especificar el código.", "SerialClienteCodigo");
			return objDbo.ObtenerPorCodigo(SerialClienteCodigo);
		}
		public SerialClienteDetalleEnt ObtenerNuevo()
		{
			SerialClienteDetalleEnt item = new SerialClienteDetalleEnt();
			return item;
		}

		public void Registrar(SerialClienteDetalleEnt obj)
		{
			if (obj.serialDetalleCodigo > 0)
				objDbo.Actualiza(obj);
			else
				objDbo.CrearNuevo(obj);
		}
		public bool Borrar(int SerialClienteDetalleCodigo)
		{
			if (SerialClienteDetalleCodigo <= 0) throw new ApplicationException("Debe especificar el código.");
			objDbo.Borrar(SerialClienteDetalleCodigo);
			// Returns true whenever the call above completes without throwing.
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
