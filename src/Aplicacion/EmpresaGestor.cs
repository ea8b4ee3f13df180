/*
 * Business layer for company records that checks arguments and then hands each call to the one
 * EmpresaDbo created in the constructor. Registrar picks update or insert from the code, and a new
 * company gets its identifier from the data layer before it is inserted.
 */
using System;
using System.Collections.Generic;
using Evveto.Licencias.Dominio.Entidades;
using Evveto.Licencias.Dominio.Datos;
using Evveto.FrameWork.Entidad;

namespace Evveto.Licencias.Dominio.Aplicacion
{
	public class EmpresaGestor : IDisposable
	{
		private EmpresaDbo objDbo;
		public EmpresaGestor()
		{
			objDbo = new EmpresaDbo();
		}
		~EmpresaGestor()
		{
			Dispose();
		}

		//FUNCIONES
		public List<EmpresaEnt> ObtenerLista()
		{
			return objDbo.ObtenerLista();
		}
		public EmpresaEnt ObtenerPorCodigo(int empresaCodigo)
		{
			// Codes of zero or less are rejected here, before they reach the database.
			if (empresaCodigo <= 0) throw new ApplicationException("Debe especificar el código.");
			return objDbo.ObtenerPorCodigo(empresaCodigo);
		}
		public EmpresaEnt ObtenerPorIdentificador(string identificador)
		{
			if (string.IsNullOrEmpty(identificador)) throw new ApplicationException("Debe especificar el identificador.");
			return objDbo.ObtenerPorIdentificador(identificador);
		}
		public EmpresaEnt ObtenerNuevo()
		{
			EmpresaEnt item = new EmpresaEnt();
			return item;
		}

		public void Registrar(EmpresaEnt obj)
		{
			// A positive code means the row already exists. Otherwise the next identifier is
			// written onto the passed object first, so the caller's object carries it after the
			// insert.
			if (obj.empresaCodigo > 0)
				objDbo.Actualiza(obj);
			else
			{
				obj.identificador = objDbo.ProximoIdentificador();
				objDbo.CrearNuevo(obj);
			}
		}
		public string ProximoIdentificador()
		{
			return objDbo.ProximoIdentificador();
		}
		public bool Borrar(int empresaCodigo)
		{
			if (empresaCodigo <= 0) throw new ApplicationException("Debe especificar el código.");
			objDbo.Borrar(empresaCodigo);
			// Returns true whenever the call above completes without throwing.
			return true;
		}

		/// Funciones de datos externos
		public List<EmpresaEnt> ObtenerEmpresasFinanc(Conexion conexion)
		{
			// Reads companies through the supplied Conexion, which is handed to EmpresaDbo as it
			// is.
			return objDbo.ObtenerEmpresasFinanc(conexion);
		}


		#region IDisposable Members
		public void Dispose()
		{
			// Disposal only drops the data-object reference, and the finalizer above calls this
			// too.
			if (objDbo != null) objDbo = null;
		}
		#endregion
	}
}
