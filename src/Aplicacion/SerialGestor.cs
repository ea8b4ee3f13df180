/*
 * Business layer for serial records tied to companies, passing calls to one SerialDbo. Registrar
 * looks the code up first, then either updates the row it finds or assigns the next identifier and
 * inserts. RegistrarLista repeats that for each item, and BorradoPorEmpresa deletes by company.
 */
using System;
using System.Collections.Generic;
using Evveto.Licencias.Dominio.Entidades;
using Evveto.Licencias.Dominio.Datos;

namespace Evveto.Licencias.Dominio.Aplicacion
{
	public class SerialGestor : IDisposable
	{
		private SerialDbo objDbo;
		public SerialGestor()
		{
			objDbo = new SerialDbo();
		}
		~SerialGestor()
		{
			Dispose();
		}

		//FUNCIONES
		public List<SerialEnt> ObtenerLista()
		{
			return objDbo.ObtenerLista();
		}
		public SerialEnt ObtenerPorCodigo(int SerialCodigo)
		{
			// Unlike Borrar, this method does not check the code. Registrar calls it with whatever
			// code the entity holds, including zero.
			return objDbo.ObtenerPorCodigo(SerialCodigo);
		}
		public SerialEnt ObtenerPorIdentificador(string identificador)
		{
			if (string.IsNullOrEmpty(identificador)) throw new ApplicationException("Debe especificar el identificador.");
			return objDbo.ObtenerPorIdentificador(identificador);
		}
		public List<SerialEnt> ObtenerListaPorEmpresa(int empresaCodigo)
		{
			if (empresaCodigo <= 0) throw new ApplicationException("Debe especificar el código de la empresa");
			return objDbo.ObtenerListaPorEmpresa(empresaCodigo);
		}
		public SerialEnt ObtenerNuevo()
		{
			SerialEnt item = new SerialEnt();
			return item;
		}

		public void Registrar(SerialEnt obj)
		{
			// An existing row is detected when the lookup returns a positive code, so a new entity
			// with code zero takes the insert branch.
			if (ObtenerPorCodigo(obj.serialCodigo).serialCodigo > 0)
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
		public void RegistrarLista(List<SerialEnt> obj)
		{
			// Items are saved one at a time, so a failure stops the loop and leaves the earlier
			// items already written.
			foreach (var item in obj)
				Registrar(item);
		}
		public bool Borrar(int SerialCodigo)
		{
			if (SerialCodigo <= 0) throw new ApplicationException("Debe especificar el código.");
			objDbo.Borrar(SerialCodigo);
			return true;
		}
		public bool BorradoPorEmpresa(int empresaCodigo)
		{
			if (empresaCodigo <= 0) throw new ApplicationException("Debe especificar el código de empresa.");
			objDbo.BorradoPorEmpresa(empresaCodigo);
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
