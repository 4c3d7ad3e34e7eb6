/*
 * Runs the command that creates or updates the administrator login. Unless --help is the only
 * option, it builds a super-user connection to the Shared.BelvevikDb database from the parsed
 * options, hands it to ILoginDatabaseService and prints a success line. A missing host, port,
 * superusuario or senha throws BelvevikDataToolsException from ComandoParser before the service is
 * called.
 */
using System;
using System.Threading.Tasks;
using Belvevik.DataTools.Common.Dtos.Services;
using Belvevik.DataTools.Common.Services;
using Belvevik.DataTools.PgBelvevik.Dtos;
using Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;
using Belvevik.DataTools.PostgreSQL.Common;

namespace Belvevik.DataTools.PgBelvevik.Handlers
{
    internal class CriarAtualizarUsuarioAdminHandler : HandlerBase, ICriarAtualizarUsuarioAdminHandler
    {    
        /// <summary>
        /// Help.MostrarUso and Help.ExibirComandosDisponiveis both append a period, so the constant
        /// carries none itself.
        /// </summary>
        public const string Descricao = "Cria ou atualiza o usuário administrador Belvevik (belvevik_admin)";
        public const string Nome = "criar_ou_atualizar_usuario_admin";

        private readonly ILoginDatabaseService _loginDatabaseService;

        protected override string NomeComando => Nome;

        public CriarAtualizarUsuarioAdminHandler(ComandoParser comandoParser, ILoginDatabaseService loginDatabaseService) : base(comandoParser)
        {
            _loginDatabaseService = loginDatabaseService ?? throw new ArgumentNullException(nameof(loginDatabaseService));
        }

        public override async Task Executar(Comando comando)
        {
            // SolicitouAjuda is true only when --help is the sole option, so --help given
            // alongside other options runs the command instead.
            if(_comandoParser.SolicitouAjuda(comando))
            {
                ExibirAjuda();
                return;
            }

            // Connects as the super user to the Shared.BelvevikDb database, not to
            // --databaseconexao or 'postgres', so the admin database must already exist (see the
            // help note about running inicializar_belvevik_admin_db first).
            var usuarioServiceOptions = new UsuarioAdministradorServiceOptions(_comandoParser.ObterConnectionInfoSuperUsuario(comando.Opcoes, Shared.BelvevikDb));

            // Exceptions from the service propagate to Program.Main, which logs them and picks the
            // code passed for installer runs.
            await _loginDatabaseService.CriarOuAtualizarUsuarioAdministrador(usuarioServiceOptions);
            Console.WriteLine("Usuário administrador criado ou atualizado com sucesso.");
        }

        private static void ExibirAjuda()
        {
            Help.MostrarUso(Nome, Descricao);
            Help.MostrarParametrosServidor();
            Help.MostrarParametrosSuperUsuario();
            Help.MostrarParametroInstalador();
            Help.MostrarExemploUso(Nome + " --host localhost --port 5432 --superusuario postgres --senha 123456");
        }
    }
}
