/*
 * Reads and writes LicenciaSerial rows as SerialClienteEnt, decrypting the serial and machine
 * fields with Cifrado and Global.key on every read. Each query opens its own SqlConnection on
 * Global.conexionString and sends each row through CombierteReaderAObjeto. Inserts and updates
 * copy Global.conexionString into the static BaseDbo.conexionString and then delegate to BaseDbo.
 * Actualiza encrypts the machine fields before saving, so for those columns the table holds text
 * that differs from what a read returns. Lookups that find nothing return a new SerialClienteEnt
 * with serialCodigo 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Evveto.FrameWork.BaseDeDatos;
using Evveto.Licencias.Dominio.Enumeraciones;
using Evveto.Licencias.Dominio.Entidades;
using Microsoft.Data.SqlClient;
using Evveto.FrameWork.Utilidad;

namespace Evveto.Licencias.Dominio.Datos
{
  public class SerialClienteDbo : BaseDbo
  {
    /// <summary>
    /// Compares licencia with the serial column as stored, before the mapper decrypts it; with no
    /// match, the default entity with serialCodigo 0 comes back. Unlike the other readers, an
    /// InvalidOperationException or any other exception lands in the last catch and is rewrapped as
    /// Exception carrying the original message.
    /// </summary>
    public SerialClienteEnt ValidarSerial(string licencia)
    {
      SerialClienteEnt serialCliente = new SerialClienteEnt();

      try
      {
        using (SqlConnection con = new SqlConnection(Global.conexionString))
        {
          con.Open();
          // The mapper reads columns by name, so every column it asks for must exist in the table.
          // fechaVencimiento arrives here as stored, without the cutoff-to-NULL CASE that the
          // other queries apply.
          SqlCommand cmd = new SqlCommand("SELECT * FROM licenciaserial WHERE serial = @licencia", con);
          cmd.Parameters.AddWithValue("licencia", licencia);

          SqlDataReader rd = cmd.ExecuteReader();

          if (rd.Read())
            serialCliente = CombierteReaderAObjeto(rd);
        }
        return serialCliente;
      }
      catch (ArgumentException exc)
      {
        throw new System.Exception("No se pudo obtener datos", exc);
      }
      catch (SqlException exc)
      {
        throw new System.Exception("No se pudo obtener datos", exc);
      }
      catch (Exception exc)
      {
        throw new System.Exception(exc.Message, exc);
      }
    }

    /// <summary>
    /// Returns all serials ordered by fechaCreacion, oldest first. The three listed exception types
    /// are rewrapped as ApplicationException, and anything else passes through.
    /// </summary>
    public List<SerialClienteEnt> ObtenerLista()
    {
      List<SerialClienteEnt> lista = new List<SerialClienteEnt>();
      SerialClienteEnt SerialClienteActual;

      // The CASE turns any fechaVencimiento on or before the 1899 cutoff into NULL, so those
      // stored dates reach ReaderToDateTime as NULL rather than as a date.
      string sql = @" SELECT serialCodigo, serial, fechaCreacion, equipoIdentificacion, equipoDescripcion, 
                              fechaAsignacion, cantidadReAsignacion, usuarioCodigo,
                              CASE WHEN fechaVencimiento <= '12/31/1899' THEN null ELSE fechaVencimiento END fechaVencimiento
                          FROM LicenciaSerial order by fechaCreacion ";
      try
      {
        using (SqlConnection con = new SqlConnection(Global.conexionString))
        {
          con.Open();
          SqlCommand cmd = new SqlCommand(sql, con);

          SqlDataReader rd = cmd.ExecuteReader();

          while (rd.Read())
          {
            SerialClienteActual = CombierteReaderAObjeto(rd);
            lista.Add(SerialClienteActual);
          }
        }// Fin del using de la Conexion

      }
      catch (InvalidOperationException exc)
      {
        throw new System.ApplicationException("No se pudo obtener datos", exc);
      }
      catch (ArgumentException exc)
      {
        throw new System.ApplicationException("No se pudo obtener datos", exc);
      }
      catch (SqlException exc)
      {
        throw new System.ApplicationException("No se pudo obtener datos", exc);
      }
      return lista;

    }

    /// <summary>
    /// Starts from a new entity, so an unmatched code returns serialCodigo 0.
    /// </summary>
    public SerialClienteEnt ObtenerPorCodigo(int serialCodigo)
    {
      SerialClienteEnt SerialCliente = new SerialClienteEnt();

      try
      {
        using (SqlConnection con = new SqlConnection(Global.conexionString))
        {
          con.Open();
          SqlCommand cmd = new SqlCommand(@" SELECT  serialCodigo, serial, fechaCreacion, equipoIdentificacion, equipoDescripcion, 
                                      fechaAsignacion, cantidadReAsignacion, usuarioCodigo, 
                                      CASE WHEN fechaVencimiento <= '12/31/1899' THEN null ELSE fechaVencimiento END fechaVencimiento
                                  FROM LicenciaSerial WHERE serialCodigo = @serialCodigo ", con);
          cmd.Parameters.AddWithValue("serialCodigo", serialCodigo);

          SqlDataReader rd = cmd.ExecuteReader();

          if (rd.Read())
            SerialCliente = CombierteReaderAObjeto(rd);
        }
      }
      catch (InvalidOperationException exc)
      {
        throw new System.ApplicationException("No se pudo obtener datos", exc);
      }
      catch (ArgumentException exc)
      {
        throw new System.ApplicationException("No se pudo obtener datos", exc);
      }
      catch (SqlException exc)
      {
        throw new System.ApplicationException("No se pudo obtener datos", exc);
      }
      return SerialCliente;
    }

    /// <summary>
    /// Both conditions must match, and each compares against the value as stored. Rows saved
    /// through Actualiza hold equipoIdentificacion encrypted, so a plain-text value will not match
    /// those rows.
    /// </summary>
    public SerialClienteEnt ObtenerPorSeriaYequipoId(string serial, string equipoIdentificacion)
    {
      SerialClienteEnt SerialCliente = new SerialClienteEnt();

      try
      {
        using (SqlConnection con = new SqlConnection(Global.conexionString))
        {
          con.Open();
          SqlCommand cmd = new SqlCommand(@" SELECT  serialCodigo, serial, fechaCreacion, equipoIdentificacion, equipoDescripcion, 
                                  fechaAsignacion, cantidadReAsignacion, usuarioCodigo, 
                                  CASE WHEN fechaVencimiento <= '12/31/1899' THEN null ELSE fechaVencimiento END fechaVencimiento
                              FROM LicenciaSerial WHERE serial = @serial AND equipoIdentificacion = @equipoIdentificacion ", con);
          cmd.Parameters.AddWithValue("serial", serial);
          cmd.Parameters.AddWithValue("equipoIdentificacion", equipoIdentificacion);

          SqlDataReader rd = cmd.ExecuteReader();

          if (rd.Read())
            SerialCliente = CombierteReaderAObjeto(rd);
        }
      }
      catch (InvalidOperationException exc)
      {
        throw new System.ApplicationException("No se pudo obtener datos", exc);
      }
      catch (ArgumentException exc)
      {
        throw new System.ApplicationException("No se pudo obtener datos", exc);
      }
      catch (SqlException exc)
      {
        throw new System.ApplicationException("No se pudo obtener datos", exc);
      }
      return SerialCliente;
    }

    /// <summary>
    /// serialCodigo is inserted explicitly from the entity instead of being generated, so the
    /// caller sets it first; after the insert it is overwritten with whatever base.CrearNuevo
    /// returns. All fields, serial and machine fields included, are written as the entity holds
    /// them, with no Cifrado call here.
    /// </summary>
    public void CrearNuevo(SerialClienteEnt obj)
    {
      string sql = @" INSERT INTO LicenciaSerial ( serialCodigo, serial, fechaCreacion, equipoIdentificacion, equipoDescripcion, 
                                          fechaAsignacion, cantidadReAsignacion, usuarioCodigo, fechaVencimiento)
                                     VALUES( @serialCodigo, @serial, @fechaCreacion, @equipoIdentificacion, @equipoDescripcion, 
                                          @fechaAsignacion, @cantidadReAsignacion, @usuarioCodigo, @fechaVencimiento);";

      List<SqlParameter> parameters = new List<SqlParameter>();
      parameters.Add(new SqlParameter("serialCodigo", obj.serialCodigo));
      parameters.Add(new SqlParameter("serial", obj.serial));
      parameters.Add(new SqlParameter("fechaCreacion", obj.fechaCreacion));
      parameters.Add(new SqlParameter("equipoIdentificacion", obj.equipoIdentificacion));
      parameters.Add(new SqlParameter("equipoDescripcion", obj.equipoDescripcion));
      parameters.Add(new SqlParameter("fechaAsignacion", obj.fechaAsignacion));
      parameters.Add(new SqlParameter("cantidadReAsignacion", obj.cantidadReAsignacion));
      parameters.Add(new SqlParameter("usuarioCodigo", obj.usuarioCodigo));
      parameters.Add(new SqlParameter("fechaVencimiento", obj.fechaVencimiento));

      // BaseDbo.conexionString is a static field shared by every BaseDbo user, so it is refreshed
      // from Global right before the base call.
      BaseDbo.conexionString = Global.conexionString;

      obj.serialCodigo = base.CrearNuevo(sql, parameters);
    }

    /// <summary>
    /// The serial column is not in the SET list and no serial parameter is built, so an update
    /// never changes the serial; the row is found by serialCodigo. A null equipoIdentificacion or
    /// equipoDescripcion throws NullReferenceException at its Equals check. Because the entity
    /// keeps the encrypted text, a second call on the same object encrypts it again, so pass plain
    /// values each time.
    /// </summary>
    public void Actualiza(SerialClienteEnt obj)
    {
      List<SqlParameter> parameters = new List<SqlParameter>();

      // Encrypts each machine field that is not empty, the identification and the description.
      // The entity passed in is modified in place.
      if (!obj.equipoIdentificacion.Equals(""))
        obj.equipoIdentificacion = Cifrado.Encriptar(obj.equipoIdentificacion, Global.key);
      if (!obj.equipoDescripcion.Equals(""))
        obj.equipoDescripcion = Cifrado.Encriptar(obj.equipoDescripcion, Global.key);

      parameters.Add(new SqlParameter("serialCodigo", obj.serialCodigo));
      parameters.Add(new SqlParameter("fechaCreacion", obj.fechaCreacion));
      parameters.Add(new SqlParameter("equipoIdentificacion", obj.equipoIdentificacion));
      parameters.Add(new SqlParameter("equipoDescripcion", obj.equipoDescripcion));
      parameters.Add(new SqlParameter("fechaAsignacion", obj.fechaAsignacion));
      parameters.Add(new SqlParameter("cantidadReAsignacion", obj.cantidadReAsignacion));
      parameters.Add(new SqlParameter("usuarioCodigo", obj.usuarioCodigo));
      parameters.Add(new SqlParameter("fechaVencimiento", obj.fechaVencimiento));

      // Same refresh of the shared static connection string as in CrearNuevo, done before
      // base.Actualizar runs.
      BaseDbo.conexionString = Global.conexionString;

      base.Actualizar(@" UPDATE LicenciaSerial SET	                              
                                         fechaCreacion = @fechaCreacion,
                                         equipoIdentificacion = @equipoIdentificacion,
                                         equipoDescripcion = @equipoDescripcion, 
                                         fechaAsignacion = @fechaAsignacion, 
                                         cantidadReAsignacion = @cantidadReAsignacion,
                                         usuarioCodigo = @usuarioCodigo, 
                                         fechaVencimiento = @fechaVencimiento
                                WHERE serialCodigo = @serialCodigo", parameters);
    }

    /// <summary>
    /// Any exception from BaseDbo.BorrarDeTabla is rewrapped as Exception with the same message and
    /// the original as inner exception. BaseDbo.conexionString is not refreshed here, so the delete
    /// uses whatever value was last assigned to it.
    /// </summary>
    public bool Borrar(int codigo)
    {
      try
      {
        return base.BorrarDeTabla("LicenciaSerial", "serialCodigo", codigo);
      }
      catch (Exception exc)
      {
        throw new System.Exception(exc.Message, exc);
      }
    }

    /// <summary>
    /// serial, equipoIdentificacion and equipoDescripcion go through Cifrado.Desencriptar with
    /// Global.key, so every reader returns them decrypted. Any failure, from a missing column or
    /// from decryption, is rewrapped as a plain Exception. The list and lookup methods catch only
    /// three specific types, so that wrapper escapes them unchanged, while ValidarSerial wraps it
    /// once more.
    /// </summary>
    private SerialClienteEnt CombierteReaderAObjeto(IDataReader reader)
    {
      try
      {
        SerialClienteEnt objAuxiliar = new SerialClienteEnt();

        objAuxiliar.serialCodigo = base.ReaderToInt(reader, "serialCodigo");
        objAuxiliar.serial = Cifrado.Desencriptar(base.ReaderToString(reader, "serial"), Global.key);
        objAuxiliar.fechaCreacion = base.ReaderToDateTime(reader, "fechaCreacion");
        objAuxiliar.equipoIdentificacion = Cifrado.Desencriptar(base.ReaderToString(reader, "equipoIdentificacion"), Global.key);
        objAuxiliar.equipoDescripcion = Cifrado.Desencriptar(base.ReaderToString(reader, "equipoDescripcion"), Global.key);
        objAuxiliar.fechaAsignacion = base.ReaderToDateTime(reader, "fechaAsignacion");
        objAuxiliar.cantidadReAsignacion = base.ReaderToInt(reader, "cantidadReAsignacion");
        objAuxiliar.usuarioCodigo = base.ReaderToInt(reader, "usuarioCodigo");
        objAuxiliar.fechaVencimiento = base.ReaderToDateTime(reader, "fechaVencimiento");

        return objAuxiliar;
      }
      catch (Exception exc)
      {
        throw new System.Exception(exc.Message, exc);
      }
    }
  }
}
