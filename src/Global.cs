/*
 * Keeps process-wide static state: the connection settings, the built connection string, the
 * cipher key, table names and the logged-in user and company. BuscaParametrosConexion must run
 * before any data class reads conexionString, because it builds the string and also pushes it into
 * BaseDbo.conexionString.
 */
using System;
using Evveto.Licencias.Dominio.Entidades;
using Evveto.FrameWork.Entidad;

namespace Evveto.Licencias.Dominio
{
  public static class Global
  {
    static UsuarioEnt usuario;
    public const string key = "CLAVE_CIFRADO_PLACEHOLDER";
    static int empresaCodigo;

    public static Conexion informacionConexion;

    static string _conexionString;
    public static string TablaUsuario { get; set; }
    public static string TablaEmpresa { get; set; }

    public static UsuarioEnt currentUsuer
    {
      get { return usuario; }
    }

    public static int empresaCodigoActual
    {
      get { return empresaCodigo; }
    }

    public static string conexionString
    {
      get { return _conexionString; }
    }

    /// <summary>
    /// Fills each @ token of the template by plain text replacement and turns the boolean into
    /// "true" or "false". A null informacionConexion throws NullReferenceException here.
    /// </summary>
    static bool FormaStringConexion()
    {
      _conexionString = "Data Source=@servidor;Initial Catalog=@baseDeDatos;Integrated Security=@seguridadIntegrada;User ID=@usuario;Password=@password;Encrypt=False";
      _conexionString = _conexionString.Replace("@servidor", informacionConexion.servidor);
      _conexionString = _conexionString.Replace("@baseDeDatos", informacionConexion.baseDeDatos);
      _conexionString = _conexionString.Replace("@usuario", informacionConexion.usuario);
      _conexionString = _conexionString.Replace("@password", informacionConexion.password);

      if (informacionConexion.seguridadIntegrada)
        _conexionString = _conexionString.Replace("@seguridadIntegrada", "true");
      else
        _conexionString = _conexionString.Replace("@seguridadIntegrada", "false");

      Evveto.FrameWork.BaseDeDatos.BaseDbo.conexionString = _conexionString;

      return true;
    }

    public static bool BuscaParametrosConexion(Conexion conexion, UsuarioEnt usuarioLogin)
    {
      informacionConexion = conexion;
      FormaStringConexion();
      usuario = usuarioLogin;

      // A null usuarioLogin leaves empresaCodigoActual at its previous value, while currentUsuer
      // becomes null.
      if (usuarioLogin != null)
        empresaCodigo = usuarioLogin.empresaCodigo;

      return true;
    }

  }
}
