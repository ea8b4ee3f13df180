/*
 * Tests the XML round trip between SerializarSerial and DeserealizarSerial with no database, so
 * the class does not derive from BaseDatos. Exported codes, serial texts and reassignment counts
 * come back unchanged and in order. The expiry is computed from diasDeVigencia at import time.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Evveto.Licencias.Dominio.Aplicacion;
using Evveto.Licencias.Dominio.Entidades;
using Xunit;

namespace Evveto.Licencias.Pruebas
{
  public class SerialXmlPruebas
  {
    [Fact]
    public void Los_seriales_exportados_se_importan_con_su_vencimiento()
    {
      List<SerialEnt> seriales = new List<SerialEnt>
      {
        new SerialEnt { serialCodigo = 5, serial = "AAAA-0005", cantidadReAsignacion = 2, diasDeVigencia = 0 },
        new SerialEnt { serialCodigo = 6, serial = "BBBB-0006", cantidadReAsignacion = 0, diasDeVigencia = 30 }
      };
      XmlDocument xml = new XmlDocument();
      xml.LoadXml(SerializarSerial.GenerarXml(seriales));

      List<SerialClienteEnt> importados = DeserealizarSerial.ObtnerXml(xml);

      Assert.Equal(2, xml.GetElementsByTagName("Serial").Count);
      Assert.Equal(2, importados.Count);
      Assert.Equal(new[] { 5, 6 }, new[] { importados[0].serialCodigo, importados[1].serialCodigo });
      Assert.Equal(new[] { "AAAA-0005", "BBBB-0006" }, new[] { importados[0].serial, importados[1].serial });
      Assert.Equal(new[] { 2, 0 }, new[] { importados[0].cantidadReAsignacion, importados[1].cantidadReAsignacion });
      // With diasDeVigencia 0, the imported expiry is 30 December 1899 at 23:00. The last line
      // expects the same value under en-US.
      Assert.Equal(new DateTime(1899, 12, 30, 23, 0, 0), importados[0].fechaVencimiento);
      Assert.InRange(importados[1].fechaVencimiento, DateTime.Now.AddDays(30).AddMinutes(-1), DateTime.Now.AddDays(30));
      Cultura.En("en-US", () => Assert.Equal(new DateTime(1899, 12, 30, 23, 0, 0), DeserealizarSerial.ObtnerXml(xml)[0].fechaVencimiento));
    }

    [Fact]
    public void Un_documento_sin_los_elementos_esperados_da_ApplicationException()
    {
      XmlDocument xml = new XmlDocument();
      // The Serial element holds only a serial child, so the elements the import also reads are
      // absent.
      xml.LoadXml("<serial><Serial><serial>AAAA-0005</serial></Serial></serial>");

      Assert.Throws<ApplicationException>(() => DeserealizarSerial.ObtnerXml(xml));
    }
  }
}
