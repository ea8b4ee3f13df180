/*
 * Business layer for users over one UsuarioDbo, covering argument checks, lookups by code,
 * identifier or login, and saving. Registrar updates when usuarioCodigo is positive. Otherwise it
 * assigns the next identifier and inserts, after which UsuarioDbo.CrearNuevo sets the new code on
 * the object.
 */
using System;
using System.Collections.Generic;
using Evveto.Licencias.Dominio.Entidades;
using Evveto.Licencias.Dominio.Datos;

namespace Evveto.Licencias.Dominio.Aplicacion
{
	public class UsuarioGestor : IDisposable
	{
		private UsuarioDbo objDbo;
		public UsuarioGestor()
		{
			objDbo = new UsuarioDbo();
		}
		~UsuarioGestor()
		{
			Dispose();
		}

		//FUNCIONES
		public List<UsuarioEnt> ObtenerLista()
		{
			return objDbo.ObtenerLista();
		}
		public UsuarioEnt ObtenerPorCodigo(int UsuarioCodigo)
		{
			if (UsuarioCodigo <= 0) throw new ApplicationException("Debe especificar el código.");
			return objDbo.ObtenerPorCodigo(UsuarioCodigo);
		}
		public UsuarioEnt ObtenerPorIdentificador(string identificador)
		{
			if (string.IsNullOrEmpty(identificador)) throw new ApplicationException("Debe especificar el identificador.");
			return objDbo.ObtenerPorIdentificador(identificador);
		}
		public UsuarioEnt ObtenerPorUsuarioClave(string usuario, string clave)
		{
			if (string.IsNullOrEmpty(usuario)) throw new ApplicationException("Debe especificar el usuario.");
			if (string.IsNullOrEmpty(clave)) throw new ApplicationException("Debe especificar la contraseña.");
			// The password is passed unchanged, unlike in UsuarioClienteGestor, which converts it
			// with Cifrado.ObtenerASCII first. A match here needs the stored value to equal the
			// raw text.
			return objDbo.ObtenerPorUsuarioClave(usuario, clave);
		}
		public UsuarioEnt ObtenerNuevo()
		{
			UsuarioEnt item = new UsuarioEnt();
			return item;
		}

		public void Registrar(UsuarioEnt obj)
		{
			if (obj.usuarioCodigo > 0)
				objDbo.Actualiza(obj);
			else
			{
				// The identifier is set before the insert because CrearNuevo writes it into the
				// new row.
				obj.identificador = objDbo.ProximoIdentificador();
				objDbo.CrearNuevo(obj);
			}
		}
		public string ProximoIdentificador()
		{
			return objDbo.ProximoIdentificador();
		}
		public bool Borrar(int UsuarioCodigo)
		{
			if (UsuarioCodigo <= 0) throw new ApplicationException("Debe especificar el código.");
			objDbo.Borrar(UsuarioCodigo);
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
