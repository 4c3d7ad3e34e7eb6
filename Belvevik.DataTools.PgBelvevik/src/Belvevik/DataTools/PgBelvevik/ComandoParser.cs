using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Belvevik.DataTools.Common.CustomException;
using Belvevik.DataTools.Common.Dtos.Connection;
using Belvevik.DataTools.PgBelvevik.Dtos;

namespace Belvevik.DataTools.PgBelvevik
{
    /// <summary>
    /// Turns the raw argument array into a command name plus options and reads typed option values,
    /// throwing BelvevikDataToolsException when a required option is missing or cannot be
    /// converted.
    /// </summary>
    public class ComandoParser
    {
        public bool SolicitouAjuda(Comando comando)
        {
            // Help counts as requested only when "help" is the single option, so "--help --host x"
            // runs the command instead of showing help.
            if (comando.Opcoes.Count == 1)
                return comando.Opcoes.First().Key == "help";
            return false;
        }

        public Comando ObterComando(string[] args)
        {
            // The arguments are joined with spaces and split on "--". For "testar_conexao --host
            // localhost --port 5432" this gives "testar_conexao ", "host localhost " and "port
            // 5432"; the first piece is the command name.
            Regex optionRegex = new Regex("--", RegexOptions.None, TimeSpan.FromMilliseconds(200));

            // Linha de comando -- Comando --opcao1 valor1 --opcao2 valor2
            var options = optionRegex.Split(string.Join(" ", args));

            // Each option piece is split on whitespace. Only the first token after the name is
            // kept, so a value that contains spaces is cut at the first space, and a "--" inside a
            // value starts a new option.
            Regex spaceRegex = new Regex("\\s+", RegexOptions.None, TimeSpan.FromMilliseconds(200));

            // ToDictionary throws ArgumentException if the same option appears twice. A trailing
            // space leaves an empty last token, so the Length check alone does not decide whether
            // a value was given; a bare flag such as "--instalador" maps to an empty string.
            var optionsDict = options.Skip(1).Select(arg => spaceRegex.Split(arg))
                .ToDictionary(opcao => opcao[0], opcao => opcao.Length > 1 ? opcao[1] : string.Empty);

            // The command name keeps any trailing space from the split. With no arguments it is
            // empty, which the caller treats as a request for the command list.
            return new Comando(options[0], optionsDict);
        }

        /// <summary>Obtém a conexão do super usuário e o database postgres (database padrão).</summary>
        public ConnectionInfo ObterConnectionInfoSuperUsuario(Dictionary<string, string> opcoes)
        {
            // Not required; a missing or empty value falls back to the default database below.
            var database = LerValorOpcao<string>("databaseconexao", opcoes, false);

            if (string.IsNullOrEmpty(database))
            {
                database = "postgres";
            }

            return ObterConnectionInfoSuperUsuario(opcoes, database);
        }

        /// <summary>Obtém a conexão com o database informado e o ser usuário super usuário.</summary>
        public ConnectionInfo ObterConnectionInfoSuperUsuario(Dictionary<string, string> opcoes, string database)
        {
            var hostInfo = ObterHost(opcoes);
            var super = ObterLoginSuperUsuario(opcoes);

            return new ConnectionInfo(hostInfo, super, database);
        }

        public HostInfo ObterHost(Dictionary<string, string> opcoes)
        {
            if (opcoes == null)
                throw new ArgumentNullException(nameof(opcoes));

            var host = LerValorOpcao<string>("host", opcoes);
            var port = LerValorOpcao<string>("port", opcoes);
            
            return new HostInfo(host, port);
        }

        public Login ObterLoginSuperUsuario(Dictionary<string, string> opcoes)
        {
            if (opcoes == null)
                throw new ArgumentNullException(nameof(opcoes));

            var usuario = LerValorOpcao<string>("superusuario", opcoes);
            var senha = LerValorOpcao<string>("senha", opcoes);

            return new Login(usuario, senha);
        }

        /// <summary>
        /// Reads one option and converts it with its TypeDescriptor converter. A missing key and an
        /// empty value are treated the same: a required option throws, an optional one returns
        /// default(TResult), which is null for string and 0 for int.
        /// </summary>
        public TResult LerValorOpcao<TResult>(string opcao, Dictionary<string, string> opcoes, bool requerido = true)
        {
            var erroParse = "Erro de parse para a opção " + opcao + ".";
            var erroRequerido = "Opção " + opcao + " não informada.";
            var item = string.Empty;

            if (opcoes.ContainsKey(opcao))
            {
                item = opcoes[opcao];
            }

            if (string.IsNullOrEmpty(item))
            {
                if (requerido)
                {
                    throw new BelvevikDataToolsException(erroRequerido);
                }
                else
                {
                    return default;
                }
            }

            try
            {
                var converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(TResult));

                if (converter != null)
                {
                    // cast para realizar o parse, converte de string para o tipo
                    return (TResult)converter.ConvertFromString(item);
                }
                else
                {
                    throw new BelvevikDataToolsException(erroParse);
                }
            }
            catch (Exception)
            {
                // Every converter failure, such as the exception that wraps a FormatException from
                // ConvertFromString on a non-numeric int, is mapped to the parse error.
                throw new BelvevikDataToolsException(erroParse);
            }
        }
    }
}
