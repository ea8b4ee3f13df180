/*
 * Tests the two user gestores. UsuarioGestor keeps this database's users, with three-digit
 * identifiers and a login check. UsuarioClienteGestor reads the finance users from the tables that
 * the BaseDatos constructor names in Global. Finance passwords are stored in the ObtenerASCII
 * form, and login takes the plain text.
 */
using System;
using System.Linq;
using Evveto.Licencias.Dominio.Aplicacion;
using Evveto.Licencias.Dominio.Entidades;
using Xunit;

namespace Evveto.Licencias.Pruebas
{
  public class UsuarioPruebas : BaseDatos
  {
    [Fact]
    public void Un_usuario_nuevo_recibe_identificador_y_entra_con_su_clave()
    {
      using (UsuarioGestor gestor = new UsuarioGestor())
      {
        // The second registration updates the user. The stored nombreCompleto is expected as "Ana
        // Pérez Gil": trimmed name, a space, then the new apellido.
        UsuarioEnt usuario = new UsuarioEnt { nombre = " Ana ", apellido = "Pérez", loginId = "ana", loginPassword = "secreta" };
        gestor.Registrar(usuario);
        usuario.apellido = "Pérez Gil";
        gestor.Registrar(usuario);

        Assert.Equal("001", gestor.ObtenerPorCodigo(usuario.usuarioCodigo).identificador);
        Assert.Equal("Ana Pérez Gil", Consultar("SELECT nombreCompleto FROM Usuario WHERE usuarioCodigo = @p0", usuario.usuarioCodigo));
        Assert.Equal(usuario.usuarioCodigo, gestor.ObtenerPorUsuarioClave("ana", "secreta").usuarioCodigo);
        // A wrong password gives an entity with code 0, not an exception; an empty login or
        // password throws instead.
        Assert.Equal(0, gestor.ObtenerPorUsuarioClave("ana", "otra").usuarioCodigo);
        Assert.Equal("ana", gestor.ObtenerPorIdentificador("001").loginId);
        Assert.Single(gestor.ObtenerLista());
        Assert.Equal("002", gestor.ProximoIdentificador());
        Assert.True(gestor.Borrar(usuario.usuarioCodigo));
        Assert.Empty(gestor.ObtenerLista());
        Assert.Throws<ApplicationException>(() => gestor.ObtenerPorUsuarioClave("ana", ""));
        Assert.Throws<ApplicationException>(() => gestor.ObtenerPorUsuarioClave("", "secreta"));
      }
    }

    [Fact]
    public void Los_usuarios_activos_del_financiero_entran_con_su_clave_en_ASCII()
    {
      string sql = "INSERT INTO FINANC_USUARIOS (CODIUSUA, IDENUSUA, CLAVUSUA, NOMBUSUA, ESTAUSUA, ULTIEMPR) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)";
      Consultar("INSERT INTO FINANC_EMPRESAS (CODIEMPR, IDENEMPR, NOMBEMPR) VALUES (@p0, @p1, @p2)", 10, "E10", "Norte");
      // All three users share this password, so only ESTAUSUA and ULTIEMPR set them apart.
      string clave = "9910897118101"; // "clave", each character's code in decimal
      Consultar(sql, 1, "ana", clave, "Ana", "A", 20);
      // luis has no last company: ULTIEMPR is NULL.
      Consultar(sql, 2, "luis", clave, "Luis", "A", null);
      Consultar(sql, 3, "baja", clave, "Baja", "I", 20);
      using (UsuarioClienteGestor gestor = new UsuarioClienteGestor())
      {
        // Only users with ESTAUSUA "A" are listed; baja, marked "I", is left out.
        Assert.Equal(new[] { 1, 2 }, gestor.ObtenerLista().Select(u => u.usuarioCodigo).OrderBy(c => c));
        UsuarioEnt ana = gestor.ObtenerPorUsuarioClave("ana", "clave");
        // Ana's company is her ULTIEMPR, 20, even though FINANC_EMPRESAS only has company 10.
        Assert.Equal(new[] { 1, 20 }, new[] { ana.usuarioCodigo, ana.empresaCodigo });
        Assert.Equal(0, gestor.ObtenerPorUsuarioClave("ana", "otra").usuarioCodigo);
        // With ULTIEMPR NULL, the test expects company 10, the only row inserted in
        // FINANC_EMPRESAS.
        Assert.Equal(10, gestor.ObtenerPorCodigo(2).empresaCodigo);
        // The inactive user is not found by code either.
        Assert.Equal(0, gestor.ObtenerPorCodigo(3).usuarioCodigo);
      }
    }
  }
}
