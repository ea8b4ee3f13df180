/*
 * Read-only business layer for users, built over one UsuarioClienteDbo. It checks arguments, and
 * for login lookups it converts the password with Cifrado.ObtenerASCII before the data layer
 * compares it.
 */
using System;
using System.Collections.Generic;
using Evveto.Licencias.Dominio.Entidades;
using Evveto.Licencias.Dominio.Datos;
using Evveto.FrameWork.Utilidad;


namespace Evveto.Licencias.Dominio.Aplicacion
{
	public class UsuarioClienteGestor : IDisposable
	{
		private UsuarioClienteDbo objDbo;
		public UsuarioClienteGestor()
		{
			objDbo = new UsuarioClienteDbo();
		}
		~UsuarioClienteGestor()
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
		public UsuarioEnt ObtenerPorUsuarioClave(string usuario, string clave)
		{
			if (string.IsNullOrEmpty(usuario)) throw new ApplicationException("Debe especificar el usuario.");
			if (string.IsNullOrEmpty(clave)) throw new ApplicationException("Debe especificar la contraseña.");
			// The query receives the converted text, not the raw password. A stored password must
			// be in the same converted form for a login to match.
			string passCifrado = Cifrado.ObtenerASCII(clave);
			return objDbo.ObtenerPorUsuarioClave(usuario, passCifrado);
		}
		public UsuarioEnt ObtenerNuevo()
		{
			UsuarioEnt item = new UsuarioEnt();
			return item;
		}


		#region IDisposable Members
		public void Dispose()
		{
			if (objDbo != null) objDbo = null;
		}
		#endregion
	}
}
