namespace Evveto.FrameWork.Entidad
{
  /// <summary>
  /// Server, database and credentials from which Global and ConexionDbo build a connection string.
  /// </summary>
  public class Conexion
  {
    public string servidor { get; set; }
    public string baseDeDatos { get; set; }
    public string usuario { get; set; }
    public string password { get; set; }
    public bool seguridadIntegrada { get; set; }
  }
}
