/*
 * Data access for the Serial table: listing, lookups by key, by identificador and by company,
 * insert, update, deletion, and generation of the next identificador. Every read opens a
 * SqlConnection from Global.conexionString, runs a SELECT with the same nine columns and turns
 * each row into a SerialEnt through CombierteReaderAObjeto. Inserts and updates build SqlParameter
 * lists and hand the SQL to the BaseDbo helpers CrearNuevo and Actualizar, while deletions and
 * identifier generation go through BorrarDeTabla and ProximaSecuenciaString. The identificador
 * column is written by CrearNuevo but never changed by Actualiza.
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
    /// All SQL here targets the Serial table; the base class supplies connection-independent
    /// helpers for conversion and writes.
    /// </summary>
    public class SerialDbo : BaseDbo
    {
        #region Metodos

        /// <summary>
        /// Ordered by identificador rather than by the numeric key; an empty table gives an empty
        /// list.
        /// </summary>
        public List<SerialEnt> ObtenerLista()
        {
            List<SerialEnt> lista = new List<SerialEnt>();
            string query = @" SELECT serialCodigo, empresaCodigo, identificador, serial, fechaCreacion, usuarioCodigo, estadoserialCodigo,
                                cantidadReAsignacion, diasDeVigencia FROM Serial order by identificador ";

            try
            {
                using (SqlConnection conn = new SqlConnection(Global.conexionString))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(query, conn);
                    // Rows are read in the order the ORDER BY gives and mapped one at a time into
                    // the list.
                    SqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                        lista.Add(this.CombierteReaderAObjeto(reader));
                }
            }
            catch (InvalidOperationException eo)
            {
                // Only these three exception types become ApplicationException with the original
                // as InnerException; anything else propagates as thrown.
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
        /// Maps only the first row read; when no serial has this key the new, unfilled SerialEnt
        /// created above is returned instead of null.
        /// </summary>
        public SerialEnt ObtenerPorCodigo(int serialCodigo)
        {
            SerialEnt objeto = new SerialEnt();
            string query = @" SELECT serialCodigo, empresaCodigo, identificador, serial, fechaCreacion, usuarioCodigo, estadoserialCodigo,
                                cantidadReAsignacion, diasDeVigencia FROM Serial WHERE serialCodigo = @serialCodigo ";

            try
            {
                using (SqlConnection conn = new SqlConnection(Global.conexionString))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(query, conn);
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
        /// Same pattern keyed on the text identificador; if several rows share it, only the first
        /// row read is returned.
        /// </summary>
        public SerialEnt ObtenerPorIdentificador(string identificador)
        {
            SerialEnt objeto = new SerialEnt();
            string query = @" SELECT serialCodigo, empresaCodigo, identificador, serial, fechaCreacion, usuarioCodigo, estadoserialCodigo,
                                cantidadReAsignacion, diasDeVigencia FROM Serial WHERE identificador = @identificador ";

            try
            {
                using (SqlConnection conn = new SqlConnection(Global.conexionString))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(query, conn);
                    cmd.Parameters.AddWithValue("identificador", identificador);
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
        /// Returns all serials of one company; the query has no ORDER BY, so row order is whatever
        /// the server returns, and a company with no serials gives an empty list.
        /// </summary>
        public List<SerialEnt> ObtenerListaPorEmpresa(int empresaCodigo)
        {
            List<SerialEnt> lista = new List<SerialEnt>();
            string query = @" SELECT serialCodigo, empresaCodigo, identificador, serial, fechaCreacion, usuarioCodigo, estadoserialCodigo,
                                cantidadReAsignacion, diasDeVigencia FROM Serial WHERE empresaCodigo = @empresaCodigo ";

            try
            {
                using (SqlConnection conn = new SqlConnection(Global.conexionString))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(query, conn);
                    cmd.Parameters.AddWithValue("empresaCodigo", empresaCodigo);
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
        /// Eight columns are inserted and serialCodigo is left to the database; SELECT
        /// SCOPE_IDENTITY() returns the identity generated by this statement, and the value
        /// base.CrearNuevo returns is stored in obj.serialCodigo so the caller's entity holds its
        /// new key.
        /// </summary>
        public void CrearNuevo(SerialEnt obj)
        {
            string query = @" INSERT INTO Serial ( empresaCodigo, identificador, serial, fechaCreacion, usuarioCodigo,
                                       estadoserialCodigo,cantidadReAsignacion, diasDeVigencia) 
                                 VALUES(@empresaCodigo, @identificador, @serial, @fechaCreacion, @usuarioCodigo, @estadoserialCodigo,
                                       @cantidadReAsignacion, @diasDeVigencia);
                          SELECT SCOPE_IDENTITY()";

            List<SqlParameter> parametros = new List<SqlParameter>();
            parametros.Add(new SqlParameter("empresaCodigo", obj.empresaCodigo));
            parametros.Add(new SqlParameter("identificador", obj.identificador));
            parametros.Add(new SqlParameter("serial", obj.serial));
            parametros.Add(new SqlParameter("fechaCreacion", obj.fechaCreacion));
            parametros.Add(new SqlParameter("usuarioCodigo", obj.usuarioCodigo));
            // The enum property estadoSerialCodigo supplies the estadoserialCodigo column; the
            // mapper casts the stored integer back to EstadoSerial.
            parametros.Add(new SqlParameter("estadoserialCodigo", obj.estadoSerialCodigo));
            parametros.Add(new SqlParameter("cantidadReAsignacion", obj.cantidadReAsignacion));
            parametros.Add(new SqlParameter("diasDeVigencia", obj.diasDeVigencia));

            obj.serialCodigo = base.CrearNuevo(query, parametros);
        }

        /// <summary>
        /// identificador is absent from the SET list, so an update never changes it even when
        /// obj.identificador differs; the other seven data columns are overwritten in the row whose
        /// serialCodigo matches obj.
        /// </summary>
        public void Actualiza(SerialEnt obj)
        {
            string query = @" UPDATE Serial SET
	                              empresaCodigo = @empresaCodigo , 
                                 serial = @serial,
                                 fechaCreacion = @fechaCreacion,
                                 usuarioCodigo = @usuarioCodigo,
                                 estadoserialCodigo = @estadoserialCodigo,
                                 cantidadReAsignacion = @cantidadReAsignacion,
                                 diasDeVigencia = @diasDeVigencia
                        WHERE serialCodigo = @serialCodigo";

            List<SqlParameter> parametros = new List<SqlParameter>();
            parametros.Add(new SqlParameter("serialCodigo", obj.serialCodigo));
            parametros.Add(new SqlParameter("empresaCodigo", obj.empresaCodigo));
            parametros.Add(new SqlParameter("serial", obj.serial));
            parametros.Add(new SqlParameter("fechaCreacion", obj.fechaCreacion));
            parametros.Add(new SqlParameter("usuarioCodigo", obj.usuarioCodigo));
            parametros.Add(new SqlParameter("estadoserialCodigo", obj.estadoSerialCodigo));
            parametros.Add(new SqlParameter("cantidadReAsignacion", obj.cantidadReAsignacion));
            parametros.Add(new SqlParameter("diasDeVigencia", obj.diasDeVigencia));

            base.Actualizar(query, parametros);
        }

        /// <summary>
        /// Deletes by key. The catch rethrows as a plain Exception carrying the same message with
        /// the original as InnerException, so a caller that catches a specific exception type will
        /// not match it here and has to inspect InnerException.
        /// </summary>
        public bool Borrar(int codigo)
        {
            try
            {
                return base.BorrarDeTabla("Serial", "serialCodigo", codigo);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Removes every serial whose empresaCodigo matches, not just one row; the bool comes from
        /// BorrarDeTabla and errors are rethrown the same way as in Borrar.
        /// </summary>
        public bool BorradoPorEmpresa(int empresaCodigo)
        {
            try
            {
                return base.BorrarDeTabla("Serial", "empresaCodigo", empresaCodigo);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Delegates to the base sequence helper with the table, the identificador column and 6;
        /// nothing here stores the result, which takes effect only once a serial carrying it is
        /// saved through CrearNuevo.
        /// </summary>
        public string ProximoIdentificador()
        {
            return base.ProximaSecuenciaString("Serial", "identificador", 6);
        }

        /// <summary>
        /// Used by all four reads; the reader must be positioned on a row, and columns are read by
        /// name so their order in the SELECT does not matter.
        /// </summary>
        private SerialEnt CombierteReaderAObjeto(IDataReader reader)
        {
            SerialEnt obj = new SerialEnt();

            obj.serialCodigo = base.ReaderToInt(reader, "serialCodigo");
            obj.identificador = base.ReaderToString(reader, "identificador");
            obj.empresaCodigo = base.ReaderToInt(reader, "empresaCodigo");
            obj.fechaCreacion = base.ReaderToDateTime(reader, "fechaCreacion");
            obj.serial = base.ReaderToString(reader, "serial");
            obj.usuarioCodigo = base.ReaderToInt(reader, "usuarioCodigo");
            // C# allows casting any integer to an enum, so a stored state code with no named
            // EstadoSerial member still yields an unnamed enum value instead of an error.
            obj.estadoSerialCodigo = (EstadoSerial)base.ReaderToInt(reader, "estadoserialCodigo");
            obj.cantidadReAsignacion = base.ReaderToInt(reader, "cantidadReAsignacion");
            obj.diasDeVigencia = base.ReaderToInt(reader, "diasDeVigencia");

            return obj;
        }

        #endregion

    }
}
