/*
 * Runs the command that creates or updates the support login. After the --help check it reads
 * host, port and an integer validadeemminutos, then calls ILoginDatabaseService. It prints the
 * returned Login's user and password, or a generic failure line when the service returns null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belvevik.DataTools.Common.Dtos.Connection;
using Belvevik.DataTools.Common.Dtos.Services;
using Belvevik.DataTools.Common.Services;
using Belvevik.DataTools.PgBelvevik.Dtos;
using Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;

namespace Belvevik.DataTools.PgBelvevik.Handlers
{
    internal class CriarAtualizarUsuarioSuporteHandler : HandlerBase, ICriarAtualizarUsuarioSuporteHandler
    {
        public const string Descricao = "Cria ou atualiza o usuário do suporte Belvevik (belvevik_suporte)";
        public const string Nome = "criar_ou_atualizar_usuario_suporte";

        private readonly ILoginDatabaseService _loginDatabaseService;

        protected override string NomeComando => Nome;

        public CriarAtualizarUsuarioSuporteHandler(ComandoParser comandoParser, ILoginDatabaseService loginDatabaseService) : base(comandoParser)
        {
            _loginDatabaseService = loginDatabaseService ?? throw new ArgumentNullException(nameof(loginDatabaseService));
        }

        public override async Task Executar(Comando comando)
        {
            if (_comandoParser.SolicitouAjuda(comando))
            {
                ExibirAjuda();
                return;
            }

            var usuarioServiceOptions = ObterUsuarioSuporteServiceOptions(comando.Opcoes);

            // The result is awaited before printing, so if the service throws,
            // ExibirResultadoCriacaoUsuarioSuporte is skipped and the exception reaches the catch
            // blocks in Program.Main.
            ExibirResultadoCriacaoUsuarioSuporte(await _loginDatabaseService.CriarOuAtualizarUsuarioSuporte(usuarioServiceOptions));
        }

        private static void ExibirAjuda()
        {
            Help.MostrarUso(Nome, Descricao);
            Help.MostrarParametrosServidor();
            // This line is padded like the shared option lines: 'validadeemminutos' is 17
            // characters, so 3 spaces follow it to fill LarguraTextoParametro (20).
            Console.WriteLine($"--{"validadeemminutos",-Help.LarguraTextoParametro} Define depois de quanto tempo (em minutos) o usuário expira. São aceitos valores entre 5 e 480.");
            Help.MostrarParametroInstalador();
            Help.MostrarExemploUso(Nome + " --host localhost --port 5432 --validadeemminutos 60");
        }

        private static void ExibirResultadoCriacaoUsuarioSuporte(Login login)
        {
            // A null Login prints only the failure message and returns without throwing, so Main's
            // catch blocks are not reached.
            if(login is null)
            {
                Console.WriteLine("Algo deu errado.");
                return;
            }

            Console.WriteLine("Usuário do suporte criado ou atualizado com sucesso.");
            Console.WriteLine("Usuário: " + login.Usuario);
            Console.WriteLine("Senha: " + login.Senha);
        }

        private UsuarioSuporteServiceOptions ObterUsuarioSuporteServiceOptions(Dictionary<string, string> opcoes)
        {
            HostInfo hostInfo = _comandoParser.ObterHost(opcoes);
            // LerValorOpcao<int> converts through the Int32 TypeConverter. '--validadeemminutos
            // 60' gives 60, an absent or empty value throws the 'não informada' error, and 'abc'
            // throws the parse error, both as BelvevikDataToolsException.
            var validadeEmMinutos = _comandoParser.LerValorOpcao<int>("validadeemminutos", opcoes);
            return new UsuarioSuporteServiceOptions(hostInfo, validadeEmMinutos);
        }
    }
}
