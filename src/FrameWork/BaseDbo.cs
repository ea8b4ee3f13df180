using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Evveto.FrameWork.BaseDeDatos
{
  /// <summary>
  /// Base of the Dbo classes: runs their INSERT, UPDATE and DELETE commands on conexionString and
  /// reads typed values from their readers.
  /// </summary>
  public class BaseDbo
  {
    public static string conexionString { get; set; }

    /// <summary>
    /// Returns the value the command gives back (SELECT SCOPE_IDENTITY()), 0 when it gives none.
    /// </summary>
    protected int CrearNuevo(string sql, List<SqlParameter> parametros)
    {
      return Escalar(sql, parametros);
    }

    protected void Actualizar(string sql, List<SqlParameter> parametros)
    {
      Ejecutar(sql, parametros, false);
    }

    /// <summary>
    /// True when at least one row was deleted.
    /// </summary>
    protected bool BorrarDeTabla(string tabla, string campo, int codigo)
    {
      List<SqlParameter> parametros = new List<SqlParameter>();
      parametros.Add(new SqlParameter("codigo", codigo));
      return (int)Ejecutar("DELETE FROM " + tabla + " WHERE " + campo + " = @codigo", parametros, false) > 0;
    }

    /// <summary>
    /// Highest numeric value of campo plus one, left-padded with zeros to largo.
    /// </summary>
    protected string ProximaSecuenciaString(string tabla, string campo, int largo)
    {
      int siguiente = Escalar("SELECT MAX(CAST(" + campo + " AS INT)) FROM " + tabla, new List<SqlParameter>()) + 1;
      return siguiente.ToString().PadLeft(largo, '0');
    }

    protected int ReaderToInt(IDataReader reader, string campo)
    {
      object valor = reader[campo];
      return valor == DBNull.Value ? 0 : Convert.ToInt32(valor);
    }

    protected string ReaderToString(IDataReader reader, string campo)
    {
      object valor = reader[campo];
      return valor == DBNull.Value ? "" : Convert.ToString(valor);
    }

    protected DateTime ReaderToDateTime(IDataReader reader, string campo)
    {
      object valor = reader[campo];
      return valor == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(valor);
    }

    /// <summary>
    /// The command's first value as int, 0 when it gives none or NULL.
    /// </summary>
    int Escalar(string sql, List<SqlParameter> parametros)
    {
      object valor = Ejecutar(sql, parametros, true);
      return valor == null || valor == DBNull.Value ? 0 : Convert.ToInt32(valor);
    }

    /// <summary>
    /// ExecuteScalar's value when escalar, else the rows affected; provider errors are wrapped in
    /// ApplicationException like the Dbo classes wrap theirs.
    /// </summary>
    object Ejecutar(string sql, List<SqlParameter> parametros, bool escalar)
    {
      try
      {
        using (SqlConnection con = new SqlConnection(conexionString))
        {
          con.Open();
          SqlCommand cmd = new SqlCommand(sql, con);
          cmd.Parameters.AddRange(parametros.ToArray());

          if (escalar)
            return cmd.ExecuteScalar();
          return cmd.ExecuteNonQuery();
        }// Fin del using de la Conexion
      }
      catch (InvalidOperationException exc)
      {
        throw new System.ApplicationException("No se pudo guardar datos", exc);
      }
      catch (ArgumentException exc)
      {
        throw new System.ApplicationException("No se pudo guardar datos", exc);
      }
      catch (SqlException exc)
      {
        throw new System.ApplicationException("No se pudo guardar datos", exc);
      }
    }
  }
}
