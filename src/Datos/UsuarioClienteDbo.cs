/*
 * Read-only access to active users in the table named by Global.TablaUsuario, returned as
 * UsuarioEnt objects. The three queries share one column list and filter on ESTAUSUA = 'A', so
 * inactive users are never returned. Each row goes through CombierteReaderAObjeto, which fills the
 * entity and, when the user has no last company, substitutes the first company returned by
 * EmpresaDbo.ObtenerEmpresasFinanc for Global.informacionConexion.
 */
using Evveto.FrameWork.BaseDeDatos;
using Evveto.Licencias.Dominio.Entidades;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace Evveto.Licencias.Dominio.Datos
{
    public class UsuarioClienteDbo : BaseDbo
    {
        #region Metodos

        public List<UsuarioEnt> ObtenerLista()
        {
            List<UsuarioEnt> lista = new List<UsuarioEnt>();
            // The table name is inserted with string.Format because SQL parameters cannot name a
            // table; ISNULL turns a null ULTIEMPR into 0, which the mapper treats as no company.
            string query = string.Format(@"SELECT ISNULL(ULTIEMPR,0) AS ULTIEMPR, CODIUSUA, 
                          IDENUSUA, CLAVUSUA, NOMBUSUA FROM {0}  WHERE ESTAUSUA = 'A'", Global.TablaUsuario);

            try
            {
                using (SqlConnection conn = new SqlConnection(Global.conexionString))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(query, conn);
                    SqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                        lista.Add(this.CombierteReaderAObjeto(reader));
                }
            }
            catch (InvalidOperationException eo)
            {
                throw new ApplicationException("No se pudo obtener datos", eo);
            }
            catch (ArgumentException eo)
            {
                throw new ApplicationException("No se pudo obtener datos", eo);
            }
            catch (SqlException eo)
            {
                throw new ApplicationException("No se pudo obtener datos", eo);
            }

            return lista;
        }

        /// <summary>
        /// Looks up one active user by CODIUSUA; an inactive or missing user yields the new,
        /// unfilled UsuarioEnt rather than null.
        /// </summary>
        public UsuarioEnt ObtenerPorCodigo(int usuarioCodigo)
        {
            UsuarioEnt objeto = new UsuarioEnt();
            string query = string.Format(@" SELECT ISNULL(ULTIEMPR,0) AS ULTIEMPR, CODIUSUA, IDENUSUA,
                          CLAVUSUA, NOMBUSUA FROM {0}  WHERE ESTAUSUA = 'A' AND CODIUSUA = @usuarioCodigo", Global.TablaUsuario);

            try
            {
                using (SqlConnection conn = new SqlConnection(Global.conexionString))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(query, conn);
                    cmd.Parameters.AddWithValue("usuarioCodigo", usuarioCodigo);
                    SqlDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                        objeto = this.CombierteReaderAObjeto(reader);
                }
            }
            catch (InvalidOperationException eo)
            {
                throw new ApplicationException("No se pudo obtener datos", eo);
            }
            catch (ArgumentException eo)
            {
                throw new ApplicationException("No se pudo obtener datos", eo);
            }
            catch (SqlException eo)
            {
                throw new ApplicationException("No se pudo obtener datos", eo);
            }

            return objeto;

        }

        /// <summary>
        /// Matches IDENUSUA and CLAVUSUA by equality in SQL; any mismatch, or an inactive user,
        /// returns a new UsuarioEnt rather than null, so callers must judge success from the
        /// returned fields.
        /// </summary>
        public UsuarioEnt ObtenerPorUsuarioClave(string usuario, string clave)
        {
            UsuarioEnt objeto = new UsuarioEnt();
            string query = string.Format(@" SELECT ISNULL(ULTIEMPR,0) AS ULTIEMPR, CODIUSUA, IDENUSUA, 
                          CLAVUSUA, NOMBUSUA FROM {0}
                            WHERE ESTAUSUA = 'A' 
                          AND IDENUSUA = @usuario  AND CLAVUSUA = @clave", Global.TablaUsuario);

            try
            {
                using (SqlConnection conn = new SqlConnection(Global.conexionString))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(query, conn);
                    cmd.Parameters.AddWithValue("usuario", usuario);
                    cmd.Parameters.AddWithValue("clave", clave);
                    SqlDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                        objeto = this.CombierteReaderAObjeto(reader);
                }
            }
            catch (InvalidOperationException eo)
            {
                throw new ApplicationException("No se pudo obtener datos", eo);
            }
            catch (ArgumentException eo)
            {
                throw new ApplicationException("No se pudo obtener datos", eo);
            }
            catch (SqlException eo)
            {
                throw new ApplicationException("No se pudo obtener datos", eo);
            }

            return objeto;
        }

        private UsuarioEnt CombierteReaderAObjeto(IDataReader reader)
        {
            UsuarioEnt obj = new UsuarioEnt();
            obj.usuarioCodigo = this.ReaderToInt(reader, "CODIUSUA");
            obj.identificador = this.ReaderToString(reader, "IDENUSUA");
            // The table has one name column, NOMBUSUA, copied into both nombre and apellido;
            // IDENUSUA likewise fills both identificador and loginId.
            obj.nombre = this.ReaderToString(reader, "NOMBUSUA");
            obj.apellido = this.ReaderToString(reader, "NOMBUSUA");
            obj.loginId = this.ReaderToString(reader, "IDENUSUA");
            obj.loginPassword = this.ReaderToString(reader, "CLAVUSUA");
            obj.empresaCodigo = ReaderToInt(reader, "ULTIEMPR");
            // Example: ULTIEMPR null in the table becomes 0 through ISNULL, so this branch runs;
            // it runs once for each such row, while the caller's reader is still open.
            if (obj.empresaCodigo <= 0)
            {
                EmpresaDbo dbo = new EmpresaDbo();
                // Takes element [0] of the list, so which company is chosen depends on the order
                // ObtenerEmpresasFinanc returns.
                obj.empresaCodigo = dbo.ObtenerEmpresasFinanc(Global.informacionConexion)[0].empresaCodigo;
            }
            return obj;
        }

        #endregion

    }
}
