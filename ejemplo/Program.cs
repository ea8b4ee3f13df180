// Example of the library's use: a licence office registers a company and two serials and exports
// them as XML; a client machine imports them, stores them encrypted and validates one. It runs on
// the SQL Server named by LICENCIAS_SERVIDOR, LICENCIAS_BD, LICENCIAS_USUARIO and LICENCIAS_CLAVE,
// by default the stand-in of stubs/ on this machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Evveto.FrameWork.Entidad;
using Evveto.FrameWork.Utilidad;
using Evveto.Licencias.Dominio;
using Evveto.Licencias.Dominio.Aplicacion;
using Evveto.Licencias.Dominio.Entidades;

class Program
{
  static string Ajuste(string nombre, string defecto)
  {
    return Environment.GetEnvironmentVariable(nombre) ?? defecto;
  }

  static void Main()
  {
    // Dates as the library's Spanish users read them.
    CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("es-ES");
    Conexion conexion = new Conexion
    {
      servidor = Ajuste("LICENCIAS_SERVIDOR", "127.0.0.1," + Ajuste("TDS_PUERTO", "1433")),
      baseDeDatos = Ajuste("LICENCIAS_BD", "licencias"),
      usuario = Ajuste("LICENCIAS_USUARIO", "licencias"),
      password = Ajuste("LICENCIAS_CLAVE", "Licencias.2026")
    };
    Global.BuscaParametrosConexion(conexion, new UsuarioEnt { usuarioCodigo = 1, nombre = "Oficina" });

    // The licence office: a company, two serials for it, exported.
    EmpresaEnt empresa = new EmpresaEnt { nombre = "Empresa de ejemplo", contacto = "Ana", telefono = "555-0100" };
    new EmpresaGestor().Registrar(empresa);
    List<SerialEnt> seriales = new List<SerialEnt>
    {
      new SerialEnt { empresaCodigo = empresa.empresaCodigo, serial = "LIC-" + empresa.identificador + "-A", estadoSerialCodigo = EstadoSerial.Generado, diasDeVigencia = 365 },
      new SerialEnt { empresaCodigo = empresa.empresaCodigo, serial = "LIC-" + empresa.identificador + "-B", estadoSerialCodigo = EstadoSerial.Generado }
    };
    new SerialGestor().RegistrarLista(seriales);
    string xml = SerializarSerial.GenerarXml(seriales);
    Console.WriteLine("Empresa " + empresa.identificador + ", XML exportado:");
    Console.WriteLine(xml);

    // The client machine: import, store, validate by the stored form.
    XmlDocument documento = new XmlDocument();
    documento.LoadXml(xml);
    SerialClienteGestor cliente = new SerialClienteGestor();
    cliente.RegistrarLista(DeserealizarSerial.ObtnerXml(documento));
    SerialClienteEnt validado = cliente.ValidarSerial(Cifrado.Encriptar(seriales[0].serial, Global.key));
    Console.WriteLine("Serial validado: " + validado.serialCodigo + " " + validado.serial);
    Console.WriteLine("Seriales guardados:");
    foreach (SerialClienteEnt serial in cliente.ObtenerLista())
      Console.WriteLine("  " + serial.serialCodigo + " " + serial.serial + " vence: " +
        (serial.fechaVencimiento == DateTime.MinValue ? "sin vencimiento" : serial.fechaVencimiento.ToString("d")));
  }
}
