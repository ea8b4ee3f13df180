/*
 * Tests EmpresaGestor against the emptied tables that BaseDatos prepares. Identifiers are numbered
 * from 00001 and kept when a company is registered again. Code 0 or an empty identifier throws
 * ApplicationException, and a server error arrives wrapped with the SqlException inside. Finance
 * companies are read through a given Conexion. Several tests change conexion and call
 * Global.BuscaParametrosConexion again; each test gets a new instance whose BaseDatos constructor
 * sets Global from a fresh conexion, so those changes do not reach the next test.
 */
using System;
using System.Linq;
using Evveto.Licencias.Dominio;
using Evveto.Licencias.Dominio.Aplicacion;
using Evveto.Licencias.Dominio.Entidades;
using Microsoft.Data.SqlClient;
using Xunit;

namespace Evveto.Licencias.Pruebas
{
  public class EmpresaPruebas : BaseDatos
  {
    [Fact]
    public void Las_empresas_nuevas_reciben_el_proximo_identificador_y_lo_conservan()
    {
      using (EmpresaGestor gestor = new EmpresaGestor())
      {
        EmpresaEnt primera = new EmpresaEnt { nombre = "Primera", contacto = "Ana", telefono = "111" };
        EmpresaEnt segunda = new EmpresaEnt { nombre = "Segunda" };
        gestor.Registrar(primera);
        gestor.Registrar(segunda);
        primera.nombre = "Primera SA";
        // Registering primera again with identificador set to 99999 updates its row; the asserts
        // below expect the name to change and the identifier to stay 00001.
        primera.identificador = "99999";
        gestor.Registrar(primera);

        Assert.Equal(new[] { "00001", "00002" }, new[] { gestor.ObtenerPorCodigo(primera.empresaCodigo).identificador, segunda.identificador });
        Assert.Equal("Primera SA", gestor.ObtenerPorIdentificador("00001").nombre);
        Assert.Equal("Ana", gestor.ObtenerPorIdentificador("00001").contacto);
        Assert.Equal(new[] { "Primera SA", "Segunda" }, gestor.ObtenerLista().Select(e => e.nombre));
        // Two companies exist, so MAX plus one gives 3, padded to five digits.
        Assert.Equal("00003", gestor.ProximoIdentificador());
        Assert.True(gestor.Borrar(segunda.empresaCodigo));
        // A deleted code reads back as an entity with empresaCodigo 0, not as null.
        Assert.Equal(0, gestor.ObtenerPorCodigo(segunda.empresaCodigo).empresaCodigo);
        Assert.Single(gestor.ObtenerLista());
      }
    }

    [Fact]
    public void Sin_usuario_la_conexion_cambia_con_su_seguridad_integrada_y_la_empresa_actual_se_mantiene()
    {
      // The first call records company 3. The second call passes a null user: it must keep that
      // company, clear currentUsuer and rebuild the connection string from the changed conexion.
      Global.BuscaParametrosConexion(conexion, new UsuarioEnt { empresaCodigo = 3 });
      conexion.baseDeDatos = "otra";
      conexion.seguridadIntegrada = true;
      Global.BuscaParametrosConexion(conexion, null);

      Assert.Equal(3, Global.empresaCodigoActual);
      Assert.Null(Global.currentUsuer);
      SqlConnectionStringBuilder cadena = new SqlConnectionStringBuilder(Global.conexionString);
      Assert.Equal("otra", cadena.InitialCatalog);
      Assert.True(cadena.IntegratedSecurity);
      Assert.False(cadena.PersistSecurityInfo);
    }

    [Fact]
    public void Codigo_o_identificador_vacio_da_ApplicationException()
    {
      using (EmpresaGestor gestor = new EmpresaGestor())
      {
        Assert.Throws<ApplicationException>(() => gestor.ObtenerPorCodigo(0));
        Assert.Throws<ApplicationException>(() => gestor.ObtenerPorIdentificador(""));
        Assert.Throws<ApplicationException>(() => gestor.Borrar(0));
      }
    }

    [Fact]
    public void Un_error_del_servidor_llega_como_ApplicationException()
    {
      // The server has no database by this name, so opening the connection fails both for the read
      // and for the insert.
      conexion.baseDeDatos = "no_existe";
      Global.BuscaParametrosConexion(conexion, null);

      ApplicationException error = Assert.Throws<ApplicationException>(() => new EmpresaGestor().ObtenerLista());
      Assert.IsType<SqlException>(error.InnerException);
      Assert.Throws<ApplicationException>(() => new EmpresaGestor().Registrar(new EmpresaEnt()));
    }

    [Fact]
    public void Las_empresas_del_financiero_se_leen_con_la_conexion_dada()
    {
      // The row goes straight into FINANC_EMPRESAS, the table the BaseDatos constructor puts in
      // Global.TablaEmpresa.
      Consultar("INSERT INTO FINANC_EMPRESAS (CODIEMPR, IDENEMPR, NOMBEMPR) VALUES (@p0, @p1, @p2)", 10, "E10", "Norte");

      EmpresaEnt empresa = new EmpresaGestor().ObtenerEmpresasFinanc(conexion).Single();

      Assert.Equal(10, empresa.empresaCodigo);
      Assert.Equal("E10", empresa.identificador);
      // The name comes back as the identifier, a space and the stored name.
      Assert.Equal("E10 Norte", empresa.nombre);
    }
  }
}
