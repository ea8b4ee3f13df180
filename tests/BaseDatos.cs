using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using Evveto.FrameWork.Entidad;
using Evveto.Licencias.Dominio;
using Evveto.Licencias.Dominio.Entidades;
using Microsoft.Data.SqlClient;
using Xunit;

// The tests share one database and the process-wide Global: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evveto.Licencias.Pruebas
{
  static class Cultura
  {
    /// <summary>
    /// The tests run under es-ES, as the library's Spanish users do.
    /// </summary>
    [ModuleInitializer]
    internal static void Iniciar()
    {
      CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("es-ES");
    }

    /// <summary>
    /// Runs accion under another culture, such as a month-first one, and goes back to the one before.
    /// </summary>
    internal static void En(string nombre, Action accion)
    {
      CultureInfo anterior = CultureInfo.CurrentCulture;
      CultureInfo.CurrentCulture = new CultureInfo(nombre);
      try { accion(); }
      finally { CultureInfo.CurrentCulture = anterior; }
    }
  }

  /// <summary>
  /// Connects as a caller does, with Global.BuscaParametrosConexion, to the SQL Server stand-in that
  /// the settings name (loopback defaults), and starts and ends each test with empty tables.
  /// </summary>
  public abstract class BaseDatos : IDisposable
  {
    protected const int usuarioActual = 7;
    static string conexionString;
    protected readonly Conexion conexion = new Conexion
    {
      servidor = Ajuste("LICENCIAS_SERVIDOR", "127.0.0.1," + Ajuste("TDS_PUERTO", "1433")),
      baseDeDatos = Ajuste("LICENCIAS_BD", "licencias"),
      usuario = Ajuste("LICENCIAS_USUARIO", "licencias"),
      password = Ajuste("LICENCIAS_CLAVE", "Licencias.2026")
    };

    protected BaseDatos()
    {
      Global.BuscaParametrosConexion(conexion, new UsuarioEnt { usuarioCodigo = usuarioActual, empresaCodigo = 1 });
      Global.TablaEmpresa = "FINANC_EMPRESAS";
      Global.TablaUsuario = "FINANC_USUARIOS";
      conexionString = Global.conexionString;
      Dispose();
    }

    /// <summary>
    /// Empties the tables, so that no test leaves rows behind for the next one or for the example.
    /// </summary>
    public void Dispose()
    {
      Consultar(@"DELETE FROM Empresa; DELETE FROM Serial; DELETE FROM Usuario; DELETE FROM LicenciaSerial;
                  DELETE FROM LicenciaSerialDetalle; DELETE FROM FINANC_EMPRESAS; DELETE FROM FINANC_USUARIOS");
    }

    static string Ajuste(string nombre, string defecto)
    {
      return Environment.GetEnvironmentVariable(nombre) ?? defecto;
    }

    /// <summary>
    /// Runs sql with the values as parameters @p0, @p1, ... and gives back its first value.
    /// </summary>
    protected static object Consultar(string sql, params object[] valores)
    {
      using (SqlConnection con = new SqlConnection(conexionString))
      {
        con.Open();
        SqlCommand cmd = new SqlCommand(sql, con);
        for (int i = 0; i < valores.Length; i++)
          cmd.Parameters.AddWithValue("p" + i, valores[i] ?? DBNull.Value);
        return cmd.ExecuteScalar();
      }
    }
  }
}
