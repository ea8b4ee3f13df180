/*
 * Reads and writes rows of the Empresa table as EmpresaEnt, and also reads a company list from a
 * separate financial database. Query methods open their own SqlConnection on
 * Global.conexionString, run a SELECT and pass each row through a private mapper, while insert,
 * update, delete and sequence calls delegate to BaseDbo. Global.BuscaParametrosConexion has to
 * have run first so that the connection string exists. Single-row lookups return an EmpresaEnt
 * with empresaCodigo 0, not null, when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Evveto.FrameWork.BaseDeDatos;
using Evveto.FrameWork.Entidad;
using Evveto.Licencias.Dominio.Entidades;
using Microsoft.Data.SqlClient;

namespace Evveto.Licencias.Dominio.Datos
{
  public class EmpresaDbo : BaseDbo
  {
    /// <summary>
    /// Returns every company ordered by identificador, and an empty table gives an empty list.
    /// InvalidOperationException, ArgumentException and SqlException are rewrapped as
    /// ApplicationException with the original kept as inner exception; any other exception passes
    /// through unchanged.
    /// </summary>
    public List<EmpresaEnt> ObtenerLista()
    {
      List<EmpresaEnt> lista = new List<EmpresaEnt>();
      EmpresaEnt EmpresaActual;

      string sql = @" SELECT empresaCodigo, identificador, nombre, contacto, telefono
                          FROM Empresa order by identificador ";
      try
      {
        using (SqlConnection con = new SqlConnection(Global.conexionString))
        {
          con.Open();
          SqlCommand cmd = new SqlCommand(sql, con);

          SqlDataReader rd = cmd.ExecuteReader();

          while (rd.Read())
          {
            // Each row becomes a new EmpresaEnt through the mapper, so the column names in the
            // SELECT above must match the ones the mapper reads.
            EmpresaActual = CombierteReaderAObjeto(rd);
            lista.Add(EmpresaActual);
          }
        }// Fin del using de la Conexion

      }
      catch (InvalidOperationException exc)
      {
        throw new System.ApplicationException("No se pudo obtener datos",exc);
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
    /// Starts from a blank EmpresaEnt, so an unmatched code returns empresaCodigo 0 with empty
    /// strings and callers test for 0 rather than null.
    /// </summary>
    public EmpresaEnt ObtenerPorCodigo(int empresaCodigo)
    {
      EmpresaEnt Empresa = new EmpresaEnt();

      string sql = @" SELECT empresaCodigo, identificador, nombre, contacto, telefono
                          FROM Empresa WHERE empresaCodigo = @empresaCodigo ";
      try
      {
        using (SqlConnection con = new SqlConnection(Global.conexionString))
        {
          con.Open();
          SqlCommand cmd = new SqlCommand(sql, con);
          cmd.Parameters.AddWithValue("empresaCodigo", empresaCodigo);

          SqlDataReader rd = cmd.ExecuteReader();

          // Only the first row is mapped, even if more rows match.
          if (rd.Read())
            Empresa = CombierteReaderAObjeto(rd);
            
        }// Fin del using de la Conexion

      }
      catch (InvalidOperationException exc)
      {
        throw new System.ApplicationException("No se pudo obtener datos",exc);
      }
      catch (ArgumentException exc)
      {
        throw new System.ApplicationException("No se pudo obtener datos", exc);
      }
      catch (SqlException exc)
      {
        throw new System.ApplicationException("No se pudo obtener datos", exc);
      }
      return Empresa;
    }

    /// <summary>
    /// Same blank-default rule as the code lookup. If several rows share an identificador, the
    /// query has no ORDER BY, so which one comes back first is not fixed.
    /// </summary>
    public EmpresaEnt ObtenerPorIdentificador(string identificador)
    {
      EmpresaEnt Empresa = new EmpresaEnt();

      string sql = @" SELECT empresaCodigo, identificador, nombre, contacto, telefono
                          FROM Empresa WHERE identificador = @identificador ";
      try
      {
        using (SqlConnection con = new SqlConnection(Global.conexionString))
        {
          con.Open();
          SqlCommand cmd = new SqlCommand(sql, con);
          cmd.Parameters.AddWithValue("identificador", identificador);

          SqlDataReader rd = cmd.ExecuteReader();

          if (rd.Read())
            Empresa = CombierteReaderAObjeto(rd);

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
      return Empresa;
    }
    
    public void CrearNuevo(EmpresaEnt obj)
    {
      // SELECT SCOPE_IDENTITY() in the same batch yields the identity generated by this INSERT.
      // The value base.CrearNuevo returns is written into obj.empresaCodigo, so the caller's
      // object carries its new key afterwards.
      string sql = @" INSERT INTO Empresa ( identificador,  nombre,  contacto,  telefono)
                                        VALUES(@identificador, @nombre, @contacto, @telefono);
                          SELECT SCOPE_IDENTITY()";

      List<SqlParameter> parameters = new List<SqlParameter>();
      parameters.Add(new SqlParameter("identificador", obj.identificador));
      parameters.Add(new SqlParameter("nombre", obj.nombre));
      parameters.Add(new SqlParameter("contacto", obj.contacto));
      parameters.Add(new SqlParameter("telefono", obj.telefono));

      obj.empresaCodigo = base.CrearNuevo(sql, parameters);

    }
    
    public void Actualiza(EmpresaEnt obj)
    {
      // identificador is not in the SET list, so an update never changes a company's
      // identificador; the row is found only by empresaCodigo.
      string sql = @" UPDATE Empresa SET
	                          nombre = @nombre,  
                            contacto = @contacto,  
                            telefono = @telefono 
                        WHERE empresaCodigo = @empresaCodigo";

      List<SqlParameter> parameters = new List<SqlParameter>();
      parameters.Add(new SqlParameter("nombre", obj.nombre));
      parameters.Add(new SqlParameter("contacto", obj.contacto));
      parameters.Add(new SqlParameter("telefono", obj.telefono));
      parameters.Add(new SqlParameter("empresaCodigo", obj.empresaCodigo));

      base.Actualizar(sql, parameters);

    }
    
    public bool Borrar(int codigo)
    {
      // Deletes the row whose empresaCodigo equals codigo through BaseDbo and returns its bool
      // result unchanged.
      return base.BorrarDeTabla("Empresa", "empresaCodigo", codigo);
    }

    public string ProximoIdentificador()
    {
      // Asks BaseDbo for the next identificador value for the Empresa table, passing 5 as it
      // stands. CrearNuevo does not call this, so callers fill identificador themselves before
      // inserting.
      return base.ProximaSecuenciaString("Empresa", "identificador", 5);
    }
    
    /// <summary>
    /// Shared by all three Empresa queries; it reads the lower-case column names they select.
    /// </summary>
    private EmpresaEnt CombierteReaderAObjeto(IDataReader reader)
    {
      EmpresaEnt objAuxiliar = new EmpresaEnt();

      objAuxiliar.empresaCodigo = base.ReaderToInt(reader, "empresaCodigo");
      objAuxiliar.identificador = base.ReaderToString(reader, "identificador");
      objAuxiliar.nombre = base.ReaderToString(reader, "nombre");
      objAuxiliar.contacto = base.ReaderToString(reader, "contacto");
      objAuxiliar.telefono = base.ReaderToString(reader, "telefono");

      return objAuxiliar;
    }
     

    #region Metodos Relativos al Contexto Financieros

    /// <summary>
    /// Reads the upper-case aliases produced by ObtenerEmpresasFinanc. That query selects no
    /// contact or phone, so both are set to empty strings to match the constructor defaults.
    /// </summary>
    private EmpresaEnt CombierteReaderAEmpresaFinanc(IDataReader reader)
    {
      EmpresaEnt objAuxiliar = new EmpresaEnt();

      objAuxiliar.empresaCodigo = base.ReaderToInt(reader, "EMPRESACODIGO");
      objAuxiliar.identificador = base.ReaderToString(reader, "IDENEMPR");
      objAuxiliar.nombre = base.ReaderToString(reader, "NOMBRE");
      objAuxiliar.contacto = "";
      objAuxiliar.telefono = "";

      return objAuxiliar;
    }

    public List<EmpresaEnt> ObtenerEmpresasFinanc(Conexion conexion)
    {
      // NOMBRE joins identifier and name with a space, so nombre here is not the bare name; for
      // example, IDENEMPR '007' and NOMBEMPR 'Norte' give '007 Norte'. The whole table name comes
      // from Global.TablaEmpresa, which must be set before this runs.
      string sql = String.Format("SELECT CODIEMPR AS EMPRESACODIGO, IDENEMPR + ' ' + NOMBEMPR AS NOMBRE, IDENEMPR FROM {0}", Global.TablaEmpresa);

      List<EmpresaEnt> lista = new List<EmpresaEnt>();

      try
      {
        // Builds its connection string through ConexionDbo from the Conexion passed in, not from
        // Global.conexionString, so it reads whichever database that object describes.
        using (SqlConnection con = new SqlConnection(new ConexionDbo().conexionStringTemporal(conexion)))
        {
          con.Open();
          SqlCommand cmd = new SqlCommand(sql, con);

          SqlDataReader rd = cmd.ExecuteReader();

          while (rd.Read())
            lista.Add(CombierteReaderAEmpresaFinanc(rd));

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
    #endregion
  }
}
