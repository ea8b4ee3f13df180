/*
 * Data access for the Usuario table on SQL Server, built on BaseDbo. Each read opens its own
 * connection from Global.conexionString, runs a parameterised SELECT and maps the rows through
 * CombierteReaderAObjeto. Inserts, updates, deletes and identifier generation go through BaseDbo
 * helpers. When a read raises InvalidOperationException, ArgumentException or SqlException, it is
 * wrapped in an ApplicationException with the original as the inner exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using Evveto.FrameWork.BaseDeDatos;
using Evveto.Licencias.Dominio.Entidades;
namespace Evveto.Licencias.Dominio.Datos
{
	public class UsuarioDbo : BaseDbo
	{
		/// <summary>
		/// Returns every user ordered by identificador, and an empty table gives an empty list
		/// rather than null.
		/// </summary>
		public List<UsuarioEnt> ObtenerLista()
		{
			List<UsuarioEnt> lista = new List<UsuarioEnt>();
			string sqlComando = @" SELECT usuarioCodigo, identificador, nombre, apellido, nombreCompleto, loginId, loginPassword 
                          FROM Usuario order by identificador ";
			try
			{
				// The using block closes the connection when the block ends, including when an
				// exception leaves it.
				using (var connection = new SqlConnection(Global.conexionString))
				{
					connection.Open();
					var command = new SqlCommand(sqlComando, connection);
					var reader = command.ExecuteReader();
					while (reader.Read())
						lista.Add(CombierteReaderAObjeto(reader));
				}
			}
			catch (InvalidOperationException ex)
			{
				throw new ApplicationException("No se pudo obtener datos", ex);
			}
			catch (ArgumentException ex)
			{
				throw new ApplicationException("No se pudo obtener datos", ex);
			}
			catch (SqlException ex)
			{
				throw new ApplicationException("No se pudo obtener datos", ex);
			}

			return lista;
		}
		/// <summary>
		/// When no row matches, this returns a new UsuarioEnt, so a missing user never comes back
		/// as null.
		/// </summary>
		public UsuarioEnt ObtenerPorCodigo(int usuarioCodigo)
		{
			UsuarioEnt item = new UsuarioEnt();
			string sqlComando = @" SELECT usuarioCodigo, identificador, nombre, apellido, nombreCompleto, loginId, loginPassword 
                          FROM Usuario WHERE usuarioCodigo = @usuarioCodigo ";

			try
			{
				using (var connection = new SqlConnection(Global.conexionString))
				{
					connection.Open();
					var command = new SqlCommand(sqlComando, connection);
					command.Parameters.AddWithValue("usuarioCodigo", usuarioCodigo);
					var reader = command.ExecuteReader();
					// Only the first row is mapped, and any further matches are ignored.
					if (reader.Read())
						item = CombierteReaderAObjeto(reader);
				}
			}
			catch (InvalidOperationException ex)
			{
				throw new ApplicationException("No se pudo obtener datos", ex);
			}
			catch (ArgumentException ex)
			{
				throw new ApplicationException("No se pudo obtener datos", ex);
			}
			catch (SqlException ex)
			{
				throw new ApplicationException("No se pudo obtener datos", ex);
			}

			return item;
		}
		/// <summary>
		/// Works like ObtenerPorCodigo: it returns a new UsuarioEnt when nothing matches, and
		/// otherwise only the first matching row.
		/// </summary>
		public UsuarioEnt ObtenerPorIdentificador(string identificador)
		{
			UsuarioEnt item = new UsuarioEnt();
			string sqlComando = @" SELECT usuarioCodigo, identificador, nombre, apellido, nombreCompleto, loginId, loginPassword 
                          FROM Usuario WHERE identificador = @identificador ";
			try
			{
				using (var connection = new SqlConnection(Global.conexionString))
				{
					connection.Open();
					var command = new SqlCommand(sqlComando, connection);
					command.Parameters.AddWithValue("identificador", identificador);
					var reader = command.ExecuteReader();
					if (reader.Read())
						item = CombierteReaderAObjeto(reader);
				}
			}
			catch (InvalidOperationException ex)
			{
				throw new ApplicationException("No se pudo obtener datos", ex);
			}
			catch (ArgumentException ex)
			{
				throw new ApplicationException("No se pudo obtener datos", ex);
			}
			catch (SqlException ex)
			{
				throw new ApplicationException("No se pudo obtener datos", ex);
			}


			return item;
		}
		/// <summary>
		/// Matches on login and password together in SQL. The password is compared exactly as
		/// passed in, so any conversion has to happen in the caller, as it does in
		/// UsuarioClienteGestor.
		/// </summary>
		public UsuarioEnt ObtenerPorUsuarioClave(string usuario, string clave)
		{
			UsuarioEnt item = new UsuarioEnt();
			string sqlComando = @" SELECT usuarioCodigo, identificador, nombre, apellido, nombreCompleto, loginId, loginPassword 
                          FROM Usuario WHERE loginId = @loginId and loginPassword = @loginPassword ";
			try
			{
				using (var connection = new SqlConnection(Global.conexionString))
				{
					connection.Open();
					var command = new SqlCommand(sqlComando, connection);
					command.Parameters.AddWithValue("loginId", usuario);
					command.Parameters.AddWithValue("loginPassword", clave);
					var reader = command.ExecuteReader();

					if (reader.Read())
						item = CombierteReaderAObjeto(reader);
				}
			}
			catch (InvalidOperationException ex)
			{
				throw new ApplicationException("No se pudo obtener datos", ex);
			}
			catch (ArgumentException ex)
			{
				throw new ApplicationException("No se pudo obtener datos", ex);
			}
			catch (SqlException ex)
			{
				throw new ApplicationException("No se pudo obtener datos", ex);
			}

			return item;
		}

		/// <summary>
		/// The batch inserts the row and then selects SCOPE_IDENTITY(). The value returned by the
		/// inherited CrearNuevo overload is stored as the new usuarioCodigo on the passed object.
		/// </summary>
		public void CrearNuevo(UsuarioEnt obj)
		{
			string sqlComando = @" INSERT INTO Usuario ( identificador, nombre, apellido, nombreCompleto, loginId, loginPassword )
                                        VALUES( @identificador, @nombre, @apellido, @nombreCompleto, @loginId, @loginPassword);
                          SELECT SCOPE_IDENTITY()";

			List<SqlParameter> lstParametros = new List<SqlParameter>();
			// identificador must already be set, which UsuarioGestor.Registrar does through
			// ProximoIdentificador.
			lstParametros.Add(new SqlParameter("identificador", obj.identificador));
			lstParametros.Add(new SqlParameter("nombre", obj.nombre));
			lstParametros.Add(new SqlParameter("apellido", obj.apellido));
			lstParametros.Add(new SqlParameter("nombreCompleto", obj.nombreCompleto));
			lstParametros.Add(new SqlParameter("loginId", obj.loginId));
			lstParametros.Add(new SqlParameter("loginPassword", obj.loginPassword));
			obj.usuarioCodigo = CrearNuevo(sqlComando, lstParametros);
		}
		public void Actualiza(UsuarioEnt obj)
		{
			// identificador is not in the SET list, so an update never changes a user's
			// identifier.
			string sqlComando = @" UPDATE Usuario SET 
                              nombre = @nombre,
                              apellido = @apellido,
                              nombreCompleto = @nombreCompleto,
                              loginId = @loginId,
                              loginPassword = @loginPassword
                           WHERE usuarioCodigo = @usuarioCodigo";

			List<SqlParameter> lstParametros = new List<SqlParameter>();
			lstParametros.Add(new SqlParameter("usuarioCodigo", obj.usuarioCodigo));
			lstParametros.Add(new SqlParameter("nombre", obj.nombre));
			lstParametros.Add(new SqlParameter("apellido", obj.apellido));
			lstParametros.Add(new SqlParameter("nombreCompleto", obj.nombreCompleto));
			lstParametros.Add(new SqlParameter("loginId", obj.loginId));
			lstParametros.Add(new SqlParameter("loginPassword", obj.loginPassword));
			this.Actualizar(sqlComando, lstParametros);
		}
		public bool Borrar(int codigo)
		{
			// Deletes the row whose usuarioCodigo equals codigo, using the shared BaseDbo helper.
			return BorrarDeTabla("Usuario", "usuarioCodigo", codigo);
		}
		public string ProximoIdentificador()
		{
			// The next identificador comes from the shared BaseDbo sequence helper for the Usuario
			// table.
			return ProximaSecuenciaString("Usuario", "identificador", 3);
		}
		/// <summary>
		/// Maps the current row by column name using the BaseDbo reader helpers. It copies six
		/// columns, and nombreCompleto is not among them.
		/// </summary>
		private UsuarioEnt CombierteReaderAObjeto(IDataReader reader)
		{
			UsuarioEnt item = new UsuarioEnt();
			item.usuarioCodigo = ReaderToInt(reader, "usuarioCodigo");
			item.identificador = ReaderToString(reader, "identificador");
			item.nombre = ReaderToString(reader, "nombre");
			item.apellido = ReaderToString(reader, "apellido");
			item.loginId = ReaderToString(reader, "loginId");
			item.loginPassword = ReaderToString(reader, "loginPassword");

			return item;
		}
	}
}
