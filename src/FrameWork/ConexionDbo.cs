using Evveto.FrameWork.Entidad;
using Microsoft.Data.SqlClient;

namespace Evveto.FrameWork.BaseDeDatos
{
  /// <summary>
  /// Connection strings for a database other than the one set in Global, such as the finance one.
  /// </summary>
  public class ConexionDbo
  {
    public string conexionStringTemporal(Conexion conexion)
    {
      SqlConnectionStringBuilder constructor = new SqlConnectionStringBuilder();
      constructor.DataSource = conexion.servidor;
      constructor.InitialCatalog = conexion.baseDeDatos;
      constructor.IntegratedSecurity = conexion.seguridadIntegrada;
      constructor.UserID = conexion.usuario;
      constructor.Password = conexion.password;
      constructor.Encrypt = false;
      return constructor.ConnectionString;
    }
  }
}
