/*
 * Reads stored connections the way another program would. ConnectionInfoServiceFactory.Criar
 * builds a service over the config and logins the exe wrote. One test checks that the returned
 * application connection string opens belvevik_admin_db. The other checks that a wrong secret does
 * not return the stored password, and that a missing Gap config raises BelvevikDataToolsException
 * naming the PostgreSQL configuration.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Belvevik.DataTools.Common.CustomException;
using Belvevik.DataTools.PostgreSQL.Client;
using Npgsql;
using Xunit;

namespace Belvevik.DataTools.PgBelvevik.Tests;

/// <summary>
/// Another program reading a stored connection through the factory.
/// </summary>
public class ConnectionInfoServiceTests
{
    [Fact]
    public void ObterUsuarioAplicacaoDaUmaConnectionStringQueConecta()
    {
        Ambiente.Preparar();
        Assert.Equal(0, Ambiente.Executar($"criar_ou_atualizar_usuario_aplicacao --host 127.0.0.1 --port {Ambiente.Porta} --usuario belvevik_app").Codigo);

        var resultado = ConnectionInfoServiceFactory.Criar().ObterUsuarioAplicacao();

        Assert.Equal("belvevik_app", resultado.Usuario);
        using var conexao = new NpgsqlConnection(resultado.ConnectionString);
        conexao.Open();
        Assert.Equal("belvevik_admin_db", conexao.Database);
    }

    [Fact]
    public void SecretErradoOuConfiguracaoAusenteNaoDaoAConexao()
    {
        Ambiente.Preparar();
        var servico = ConnectionInfoServiceFactory.Criar();
        var senha = Ambiente.SenhaArmazenada("belvevik_admin");

        // Decrypting with a wrong secret may throw CryptographicException or return some other
        // string; both count as a pass, and only getting the real password back fails.
        try
        {
            Assert.NotEqual(senha, servico.Obter("belvevik_admin", "outro segredo").Senha);
        }
        catch (CryptographicException)
        {
        }

        // Deleting the Gap config comes last because it breaks every later read in this test;
        // inicializar in the next test's Preparar writes it again.
        File.Delete(Ambiente.CaminhoConfiguracao("Gap"));
        var erro = Assert.Throws<BelvevikDataToolsException>(() => servico.ObterUsuarioAdmin());
        Assert.Contains("configuração do PostgreSQL", erro.Message);
    }
}
