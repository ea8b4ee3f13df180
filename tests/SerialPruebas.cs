/*
 * Tests SerialGestor over one company's serials. RegistrarLista gives six-digit identifiers from
 * 000001 in list order. A later Registrar of a serial already stored updates its state and
 * reassignment count. Delete works by code or by company. The company is registered first so the
 * serials carry its empresaCodigo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evveto.Licencias.Dominio;
using Evveto.Licencias.Dominio.Aplicacion;
using Evveto.Licencias.Dominio.Entidades;
using Xunit;

namespace Evveto.Licencias.Pruebas
{
  public class SerialPruebas : BaseDatos
  {
    [Fact]
    public void Los_seriales_de_una_empresa_se_registran_leen_y_borran()
    {
      EmpresaEnt empresa = new EmpresaEnt { nombre = "Cliente" };
      new EmpresaGestor().Registrar(empresa);
      SerialEnt primero = new SerialEnt { empresaCodigo = empresa.empresaCodigo, serial = "AAAA-0001", estadoSerialCodigo = EstadoSerial.Generado, diasDeVigencia = 30 };
      SerialEnt segundo = new SerialEnt { empresaCodigo = empresa.empresaCodigo, serial = "BBBB-0002", estadoSerialCodigo = EstadoSerial.Pendiente };
      using (SerialGestor gestor = new SerialGestor())
      {
        gestor.RegistrarLista(new List<SerialEnt> { primero, segundo });
        // segundo already has the code RegistrarLista gave it, so registering it again updates
        // that row and keeps identifier 000002.
        segundo.estadoSerialCodigo = EstadoSerial.Nulo;
        segundo.cantidadReAsignacion = 3;
        gestor.Registrar(segundo);

        SerialEnt leido = gestor.ObtenerPorIdentificador("000001");
        Assert.Equal(new[] { "AAAA-0001", "000001" }, new[] { leido.serial, primero.identificador });
        Assert.Equal(EstadoSerial.Generado, leido.estadoSerialCodigo);
        Assert.Equal(30, leido.diasDeVigencia);
        leido = gestor.ObtenerPorCodigo(segundo.serialCodigo);
        Assert.Equal("000002", leido.identificador);
        Assert.Equal(EstadoSerial.Nulo, leido.estadoSerialCodigo);
        Assert.Equal(3, leido.cantidadReAsignacion);
        Assert.Equal(2, gestor.ObtenerListaPorEmpresa(empresa.empresaCodigo).Count);
        // Two serials exist, so the next identifier is 000003.
        Assert.Equal("000003", gestor.ProximoIdentificador());

        Assert.True(gestor.Borrar(primero.serialCodigo));
        Assert.Equal(new[] { "000002" }, gestor.ObtenerLista().Select(s => s.identificador));
        // This gives true because segundo is still stored for the company.
        Assert.True(gestor.BorradoPorEmpresa(empresa.empresaCodigo));
        Assert.Empty(gestor.ObtenerListaPorEmpresa(empresa.empresaCodigo));
        // Company code 0 throws ApplicationException.
        Assert.Throws<ApplicationException>(() => gestor.ObtenerListaPorEmpresa(0));
      }
    }
  }
}
