/*
 * Reads and writes rows of the LicenciaSerialDetalle table, mapping each row to a
 * SerialClienteDetalleEnt. Each read opens its own SqlConnection from Global.conexionString and
 * builds entities through the private mapper CombierteReaderAObjeto, so every SELECT must list the
 * columns that mapper reads. Writes build a SqlParameter list and pass the SQL to the BaseDbo
 * helpers, and an insert stores the returned key back into the entity. In the reads,
 * InvalidOperationException, ArgumentException and SqlException are rethrown as
 * ApplicationException with the original kept as inner exception.
 */
using Evveto.FrameWork.BaseDeDatos;
using Evveto.Licencias.Dominio.Entidades;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace Evveto.Licencias.Dominio.Datos
{
    /// <summary>
    /// Inherits the reader conversion, insert, update and delete helpers from BaseDbo and adds the
    /// SQL text for the detail table.
    /// </summary>
    public class SerialClienteDetalleDbo:BaseDbo
    {
        #region Metodos

        /// <summary>
        /// Returns every detail row ordered by serialDetalleCodigo; an empty table yields an empty
        /// list, never null.
        /// </summary>
        public List<SerialClienteDetalleEnt> ObtenerLista()
        {
            List<SerialClienteDetalleEnt> lista = new List<SerialClienteDetalleEnt>();
            string query = @" SELECT serialDetalleCodigo, serialCodigo, equipoIdentificacion, equipoDescripcion, fechaAsignacion, usuarioCodigo 
                          FROM LicenciaSerialDetalle order by serialDetalleCodigo ";

            try
            {
                using (SqlConnection conn = new SqlConnection(Global.conexionString))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(query, conn);
                    SqlDataReader reader = cmd.ExecuteReader();
                    // Each Read advances one row, and the mapper looks columns up by name, so all
                    // six selected columns must stay in the query.
                    while (reader.Read())
                        lista.Add(this.CombierteReaderAObjeto(reader));
                }
            }
            catch (InvalidOperationException eo)
            {
                // The original is kept as InnerException so the database error detail survives;
                // exception types not listed here propagate unchanged.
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
        /// Filters on the parent serialCodigo, not on serialDetalleCodigo, and maps only the first
        /// row read, ignoring any further matches. When nothing matches, the freshly constructed
        /// entity is returned rather than null.
        /// </summary>
        public SerialClienteDetalleEnt ObtenerPorCodigo(int serialCodigo)
        {
            SerialClienteDetalleEnt objeto = new SerialClienteDetalleEnt();
            string query = @" SELECT serialDetalleCodigo, serialCodigo, equipoIdentificacion, equipoDescripcion, fechaAsignacion, usuarioCodigo 
                          FROM LicenciaSerialDetalle WHERE serialCodigo = @serialCodigo ";

            try
            {
                using (SqlConnection conn = new SqlConnection(Global.conexionString))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(query, conn);
                    // The key is bound as a parameter, so its value never becomes part of the SQL
                    // text.
                    cmd.Parameters.AddWithValue("serialCodigo", serialCodigo);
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
        /// serialDetalleCodigo is not inserted because the database generates it; the trailing
        /// SELECT SCOPE_IDENTITY() returns the identity produced by this INSERT, and the value
        /// base.CrearNuevo returns is written into obj, so after the call the caller's entity
        /// carries its new key.
        /// </summary>
        public void CrearNuevo(SerialClienteDetalleEnt obj)
        {
            string query = @" INSERT INTO LicenciaSerialDetalle ( serialCodigo, equipoIdentificacion, equipoDescripcion, fechaAsignacion, usuarioCodigo)
                                        VALUES( @serialCodigo, @equipoIdentificacion, @equipoDescripcion, @fechaAsignacion, @usuarioCodigo);
                          SELECT SCOPE_IDENTITY()";

            List<SqlParameter> parametros = new List<SqlParameter>();
            parametros.Add(new SqlParameter("serialCodigo", obj.serialCodigo));
            parametros.Add(new SqlParameter("equipoIdentificacion", obj.equipoIdentificacion));
            parametros.Add(new SqlParameter("equipoDescripcion", obj.equipoDescripcion));
            parametros.Add(new SqlParameter("fechaAsignacion", obj.fechaAsignacion));
            parametros.Add(new SqlParameter("usuarioCodigo", obj.usuarioCodigo));

            obj.serialDetalleCodigo = base.CrearNuevo(query, parametros);
        }

        /// <summary>
        /// Overwrites all five data columns of the row whose serialDetalleCodigo equals
        /// obj.serialDetalleCodigo, so obj must carry an existing key; any field left unset on obj
        /// is written as it stands.
        /// </summary>
        public void Actualiza(SerialClienteDetalleEnt obj)
        {
            string query = @" UPDATE LicenciaSerialDetalle SET
                              serialCodigo = @serialCodigo,
                              equipoIdentificacion = @equipoIdentificacion,
                              equipoDescripcion = @equipoDescripcion,
                              fechaAsignacion = @fechaAsignacion,
                              usuarioCodigo = @usuarioCodigo
                        WHERE serialDetalleCodigo = @serialDetalleCodigo";

            List<SqlParameter> parametros = new List<SqlParameter>();
            parametros.Add(new SqlParameter("serialDetalleCodigo", obj.serialDetalleCodigo));
            parametros.Add(new SqlParameter("serialCodigo", obj.serialCodigo));
            parametros.Add(new SqlParameter("equipoIdentificacion", obj.equipoIdentificacion));
            parametros.Add(new SqlParameter("equipoDescripcion", obj.equipoDescripcion));
            parametros.Add(new SqlParameter("fechaAsignacion", obj.fechaAsignacion));
            parametros.Add(new SqlParameter("usuarioCodigo", obj.usuarioCodigo));

            base.Actualizar(query, parametros);
        }

        /// <summary>
        /// Deletes by the primary key column; the bool is passed straight through from
        /// BaseDbo.BorrarDeTabla.
        /// </summary>
        public bool Borrar(int codigo)
        {
            return base.BorrarDeTabla("LicenciaSerialDetalle", "serialDetalleCodigo", codigo);
        }

        /// <summary>
        /// Shared by both reads; the reader must already be positioned on a row, meaning Read
        /// returned true, before this is called.
        /// </summary>
        private SerialClienteDetalleEnt CombierteReaderAObjeto(IDataReader reader)
        {
            SerialClienteDetalleEnt obj = new SerialClienteDetalleEnt();

            obj.serialDetalleCodigo = base.ReaderToInt(reader, "serialDetalleCodigo");
            obj.serialCodigo = base.ReaderToInt(reader, "serialCodigo");
            obj.equipoIdentificacion = base.ReaderToString(reader, "equipoIdentificacion");
            obj.equipoDescripcion = base.ReaderToString(reader, "equipoDescripcion");
            obj.fechaAsignacion = base.ReaderToDateTime(reader, "fechaAsignacion");
            obj.usuarioCodigo = base.ReaderToInt(reader, "usuarioCodigo");

            return obj;
        }

        #endregion

    }
}
