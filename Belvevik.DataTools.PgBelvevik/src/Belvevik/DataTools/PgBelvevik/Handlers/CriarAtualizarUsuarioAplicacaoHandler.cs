/*
 * Runs the command that creates or updates the application login. Unless --help is the only
 * option, it reads host, port and usuario into UsuarioAplicacaoServiceOptions and passes them to
 * ILoginDatabaseService, then prints a success line. Unlike the admin command, it reads no
 * superusuario, senha or databaseconexao option.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belvevik.DataTools.Common.Dtos.Connection;
using Belvevik.DataTools.Common.Dtos.Services;
using Belvevik.DataTools.Common.Services;
using Belvevik.DataTools.PgBelvevik.Dtos;
using Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;
using Belvevik.DataTools.PostgreSQL.Common;

namespace Belvevik.DataTools.PgBelvevik.Handlers
{
    internal class CriarAtualizarUsuarioAplicacaoHandler : HandlerBase, ICriarAtualizarUsuarioAplicacaoHandler
    {
        public const string Descricao = "Cria ou atualiza o usuário da aplicação Belvevik";
        public const string Nome = "criar_ou_atualizar_usuario_aplicacao";

        private readonly ILoginDatabaseService _loginDatabaseService;

        protected override string NomeComando => Nome;

        public CriarAtualizarUsuarioAplicacaoHandler(ComandoParser comandoParser, ILoginDatabaseService loginDatabaseService) : base(comandoParser)
        {
            _loginDatabaseService = loginDatabaseService ?? throw new ArgumentNullException(nameof(loginDatabaseService));
        }

        public override async Task Executar(Comando comando)
        {
            // Only a lone --help shows help. With other options present, the help entry is just
            // one more key, and the option reads below never look it up.
            if (_comandoParser.SolicitouAjuda(comando))
            {
                ExibirAjuda();
                return;
            }

            var usuarioServiceOptions = ObterUsuarioAplicacaoServiceOptions(comando.Opcoes);

            await _loginDatabaseService.CriarOuAtualizarUsuarioAplicacao(usuarioServiceOptions);
            Console.WriteLine("Usuário da aplicação criado ou atualizado com sucesso.");
        }

        private static void ExibirAjuda()
        {
            Help.MostrarUso(Nome, Descricao);
            Help.MostrarParametrosServidor();
            // The format pads the name left-aligned to LarguraTextoParametro (20) columns, so
            // 'usuario' (7 characters) is followed by 13 spaces and its text lines up with the
            // option lines printed by Help.
            Console.WriteLine($"--{"usuario",-Help.LarguraTextoParametro} O nome do usuário da aplicacao, que será criado ou atualizado.");
            Help.MostrarParametroInstalador();
            // Help.MostrarExemploUso prints this example twice, once plain and once with
            // --instalador, using Shared.UserNameBelvevikApp as the sample user name.
            Help.MostrarExemploUso(Nome + " --host localhost --port 5432 --usuario " + Shared.UserNameBelvevikApp);
        }

        /// <summary>
        /// Host, port and usuario are all required; an empty value throws
        /// BelvevikDataToolsException before any connection is made.
        /// </summary>
        private UsuarioAplicacaoServiceOptions ObterUsuarioAplicacaoServiceOptions(Dictionary<string,string> opcoes)
        {
            HostInfo hostInfo = _comandoParser.ObterHost(opcoes);
            string nomeUsuario = _comandoParser.LerValorOpcao<string>("usuario", opcoes);

            return new UsuarioAplicacaoServiceOptions(hostInfo, nomeUsuario);
        }
    }
}
