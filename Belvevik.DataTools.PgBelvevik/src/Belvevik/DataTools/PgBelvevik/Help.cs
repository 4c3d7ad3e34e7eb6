/*
 * Prints the console help: the full command list with aligned names and descriptions, plus the
 * pieces (usage header, option lines, example lines) that each handler's ExibirAjuda puts
 * together. It also holds TratarChamadaInstalador, which ends the process with a given exit code
 * only when the command carries --instalador. The column widths are shared, so option lines
 * printed here and inside handlers line up.
 */
using System;
using System.Diagnostics;
using Belvevik.DataTools.PgBelvevik.Dtos;

namespace Belvevik.DataTools.PgBelvevik
{
    internal static class Help
    {
        /// <summary>
        /// Command names are left-aligned in a 39-column field.
        /// 'criar_ou_atualizar_usuario_aplicacao' is 36 characters, so 3 spaces follow it before
        /// '[opções]'.
        /// </summary>
        private const int LarguraTextoComando = 39;
        public const int LarguraTextoParametro = 20;
        /// <summary>
        /// Read once at type initialization. ProcessName has no path or extension, so usage lines
        /// show the executable's bare name.
        /// </summary>
        private static readonly string exeName = Process.GetCurrentProcess().ProcessName;

        public static void ExibirComandosDisponiveis()
        {
            Console.WriteLine("Comandos disponíveis:");
            Console.WriteLine();
            Console.WriteLine($"{exeName} {Handlers.InicializarBelvevikDbHandler.Nome,-LarguraTextoComando} [opções] {Handlers.InicializarBelvevikDbHandler.Descricao}.");
            Console.WriteLine($"{exeName} {Handlers.CriarAtualizarUsuarioAdminHandler.Nome,-LarguraTextoComando} [opções] {Handlers.CriarAtualizarUsuarioAdminHandler.Descricao}.");
            Console.WriteLine($"{exeName} {Handlers.CriarAtualizarUsuarioAplicacaoHandler.Nome,-LarguraTextoComando} [opções] {Handlers.CriarAtualizarUsuarioAplicacaoHandler.Descricao}.");
            Console.WriteLine($"{exeName} {Handlers.CriarAtualizarUsuarioSuporteHandler.Nome,-LarguraTextoComando} [opções] {Handlers.CriarAtualizarUsuarioSuporteHandler.Descricao}.");
            Console.WriteLine($"{exeName} {Handlers.TestarConexaoHandler.Nome,-LarguraTextoComando} [opções] {Handlers.TestarConexaoHandler.Descricao}.");
            Console.WriteLine($"{exeName} {Handlers.ValidarVersaoServidorHandler.Nome,-LarguraTextoComando} [opções] {Handlers.ValidarVersaoServidorHandler.Descricao}.");
            Console.WriteLine($"{exeName} {Handlers.ImportarDadosAutenticadorHandler.Nome,-LarguraTextoComando} [opções] {Handlers.ImportarDadosAutenticadorHandler.Descricao}.");
            Console.WriteLine($"{exeName} {Handlers.CriarUsuarioAplicacaoSeNaoExistirHandler.Nome,-LarguraTextoComando} [opções] {Handlers.CriarUsuarioAplicacaoSeNaoExistirHandler.Descricao}.");
            Console.WriteLine();
            Console.WriteLine(exeName + " [comando] --help                                  Obtém mais informações sobre o comando.");
            Console.WriteLine();
            Console.WriteLine("Informações adicionais:");
            // The order matters because the admin command connects to Shared.BelvevikDb, which
            // must already exist when it runs.
            Console.WriteLine($"Antes de executar os demais comandos é necessário executar {Handlers.InicializarBelvevikDbHandler.Nome} e {Handlers.CriarAtualizarUsuarioAdminHandler.Nome}.");
            Console.WriteLine($"*** Esses dois comandos já são executados pelo instalador do Belvevik PostgreSQL ***");
        }


        public static void TratarChamadaInstalador(Comando comando, int exitCode)
        {
            // ContainsKey is enough here: ObterComando stores '--instalador' with no value as an
            // empty string, so the key is present even without a value. Without the option, the
            // method just returns.
            if (comando.Opcoes.ContainsKey("instalador"))
            {
                // Environment.Exit ends the process at once with exitCode, so code after the call
                // site does not run.
                Environment.Exit(exitCode);
            }
        }

        public static void MostrarExemploUso(string exemploUso)
        {
            Console.WriteLine();
            Console.WriteLine("Exemplo de uso:");
            Console.WriteLine(exeName + " " + exemploUso);
            // The second line repeats the example with --instalador appended, showing the form
            // used by the installer.
            Console.WriteLine(exeName + " " + exemploUso + " --instalador");
        }

        public static void MostrarUso(string comando, string descricao)
        {
            Console.WriteLine();
            Console.WriteLine("Descrição:");
            // A period is appended here, which is why the Descricao constants end without one.
            Console.WriteLine(descricao + ".");
            Console.WriteLine();
            Console.WriteLine("Sintaxe:");
            Console.WriteLine(exeName + " " + comando + " [opções].");
            Console.WriteLine();
        }

        public static void MostrarParametrosServidor()
        {
            // This line starts the option block, so MostrarUso comes before it and the other
            // option-printing methods follow it.
            Console.WriteLine("Opçoes:");
            Console.WriteLine($"--{"host",-LarguraTextoParametro} Especifica o nome do host onde o PostgreSQL está rodando.");
            Console.WriteLine($"--{"port",-LarguraTextoParametro} A porta TCP do servidor PostgreSQL.");
        }

        public static void MostrarParametrosSuperUsuario()
        {
            Console.WriteLine($"--{"superusuario",-LarguraTextoParametro} O nome do usuário com privilégio de super usuário.");
            Console.WriteLine($"--{"senha",-LarguraTextoParametro} A senha do super usuário.");
        }

        public static void MostrarParametroInstalador()
        {
            Console.WriteLine($"--{"instalador",-LarguraTextoParametro} Essa opção deve ser incluída sempre que o comando for executado pelo instalador.");
        }

        public static void MostrarParametroDatabaseConexao()
        {
            Console.WriteLine($"--{"databaseconexao",-LarguraTextoParametro} O database do PostgreSql para conectar. O padrão é 'postgres' se não informado.");
        }

        public static void MostrarParametroVersaoMinima()
        {
            Console.WriteLine($"--{"versaominima",-LarguraTextoParametro} A versão mínima do servidor para atender ao requisito de versão.");
        }

        public static void MostrarParametroVersaoMaxima()
        {
            Console.WriteLine($"--{"versaomaxima",-LarguraTextoParametro} A versão máxima do servidor para atender ao requisito de versão.");
        }
    }
}
