/*
 * Tests the client side: SerialClienteGestor and SerialClienteDetalleGestor. Importar passes two
 * SerialEnt through SerializarSerial.GenerarXml and DeserealizarSerial.ObtnerXml, as a client
 * receives them, and stores the result. The tests then check four things. Serial text is stored
 * encrypted with Global.key and read back decrypted. Lookups by serial take the encrypted form.
 * Expiry follows diasDeVigencia. Delete and code 0 behave as in the other gestores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Evveto.FrameWork.Utilidad;
using Evveto.Licencias.Dominio;
using Evveto.Licencias.Dominio.Aplicacion;
using Evveto.Licencias.Dominio.Entidades;
using Xunit;

namespace Evveto.Licencias.Pruebas
{
  public class SerialClientePruebas : BaseDatos
  {
    readonly SerialClienteGestor gestor = new SerialClienteGestor();

    /// <summary>
    /// Serial 5 without expiry and serial 6 with 30 days, exported and imported as a client does.
    /// </summary>
    void Importar()
    {
      XmlDocument xml = new XmlDocument();
      xml.LoadXml(SerializarSerial.GenerarXml(new List<SerialEnt>
      {
        new SerialEnt { serialCodigo = 5, serial = "AAAA-0005", cantidadReAsignacion = 1 },
        new SerialEnt { serialCodigo = 6, serial = "BBBB-0006", diasDeVigencia = 30 }
      }));
      // The asserts below expect every stored row to carry usuarioActual, the user BaseDatos
      // passes to Global.
      gestor.RegistrarLista(DeserealizarSerial.ObtnerXml(xml));
    }

    [Fact]
    public void Los_seriales_importados_se_guardan_cifrados_y_se_leen_descifrados()
    {
      Importar();

      List<SerialClienteEnt> guardados = gestor.ObtenerLista().OrderBy(s => s.serialCodigo).ToList();
      Assert.Equal(new[] { "AAAA-0005", "BBBB-0006" }, guardados.Select(s => s.serial));
      Assert.All(guardados, s => Assert.Equal(usuarioActual, s.usuarioCodigo));
      // Cifrado gives the same Base64 text for the same text and key, so the expected column value
      // can be computed here.
      Assert.Equal(Cifrado.Encriptar("AAAA-0005", Global.key), Consultar("SELECT serial FROM LicenciaSerial WHERE serialCodigo = @p0", 5));
      // Serial 5 was exported without diasDeVigencia, and its expiry reads back as
      // DateTime.MinValue, the value the example prints as no expiry.
      Assert.Equal(DateTime.MinValue, gestor.ObtenerPorCodigo(5).fechaVencimiento);
      Assert.Equal(1, gestor.ObtenerPorCodigo(5).cantidadReAsignacion);
      // Serial 6 expires 30 days after import; the one-minute window allows for the time the test
      // takes.
      Assert.InRange(gestor.ObtenerPorCodigo(6).fechaVencimiento, DateTime.Now.AddDays(30).AddMinutes(-1), DateTime.Now.AddDays(30));
    }

    [Fact]
    public void Un_serial_asignado_a_un_equipo_se_valida_por_su_forma_guardada()
    {
      Importar();
      SerialClienteEnt serial = gestor.ObtenerPorCodigo(5);
      serial.equipoIdentificacion = "PC-01";
      serial.equipoDescripcion = "Caja";
      serial.cantidadReAsignacion = 2;
      // Saving under a month-first culture checks that the update does not depend on the es-ES
      // culture the tests otherwise use.
      Cultura.En("en-US", () => gestor.Registrar(serial));

      SerialClienteEnt leido = gestor.ObtenerPorCodigo(5);
      Assert.Equal(new[] { "PC-01", "Caja" }, new[] { leido.equipoIdentificacion, leido.equipoDescripcion });
      Assert.Equal(2, leido.cantidadReAsignacion);
      // The update keeps serial 5 without expiry.
      Assert.Equal(DateTime.MinValue, leido.fechaVencimiento);
      Assert.Equal("AAAA-0005", gestor.ValidarSerial(Cifrado.Encriptar("AAAA-0005", Global.key)).serial);
      // Lookups match the stored encrypted form, so the plain text finds nothing and gives an
      // entity with code 0.
      Assert.Equal(0, gestor.ValidarSerial("AAAA-0005").serialCodigo);
      // The serial and the equipment id are both passed in the encrypted form the lookup expects.
      Assert.Equal(5, gestor.ObtenerPorSeriaYequipoId(Cifrado.Encriptar("AAAA-0005", Global.key), Cifrado.Encriptar("PC-01", Global.key)).serialCodigo);
      // An empty serial or an empty equipment id throws ApplicationException.
      Assert.Throws<ApplicationException>(() => gestor.ObtenerPorSeriaYequipoId("", "PC-01"));
      Assert.Throws<ApplicationException>(() => gestor.ObtenerPorSeriaYequipoId("AAAA-0005", ""));
    }

    [Fact]
    public void Un_serial_guardado_se_borra_y_el_codigo_0_da_ApplicationException()
    {
      Importar();

      Assert.True(gestor.Borrar(5));
      Assert.Equal(new[] { 6 }, gestor.ObtenerLista().Select(s => s.serialCodigo));
      Assert.Throws<ApplicationException>(() => gestor.Borrar(0));
    }

    [Fact]
    public void Los_detalles_de_equipo_de_un_serial_se_registran_leen_y_borran()
    {
      // No serials are imported in this test; the detail rows only carry serialCodigo values.
      // segundo is left without usuarioCodigo.
      SerialClienteDetalleEnt primero = new SerialClienteDetalleEnt { serialCodigo = 5, equipoIdentificacion = "PC-01", usuarioCodigo = usuarioActual };
      SerialClienteDetalleEnt segundo = new SerialClienteDetalleEnt { serialCodigo = 6, equipoIdentificacion = "PC-02" };
      using (SerialClienteDetalleGestor detalles = new SerialClienteDetalleGestor())
      {
        detalles.Registrar(primero);
        detalles.Registrar(segundo);
        primero.equipoDescripcion = "Caja";
        // Registering primero again updates its row instead of adding one, as the count of 2 below
        // shows.
        detalles.Registrar(primero);

        // The lookup takes serialCodigo 5 and is expected to return primero's detail row.
        SerialClienteDetalleEnt leido = detalles.ObtenerPorCodigo(5);
        Assert.Equal(primero.serialDetalleCodigo, leido.serialDetalleCodigo);
        Assert.Equal(new[] { "PC-01", "Caja" }, new[] { leido.equipoIdentificacion, leido.equipoDescripcion });
        Assert.Equal(usuarioActual, leido.usuarioCodigo);
        Assert.Equal(2, detalles.ObtenerLista().Count);
        Assert.True(detalles.Borrar(segundo.serialDetalleCodigo));
        Assert.Equal(new[] { 5 }, detalles.ObtenerLista().Select(d => d.serialCodigo));
      }
    }
  }
}
