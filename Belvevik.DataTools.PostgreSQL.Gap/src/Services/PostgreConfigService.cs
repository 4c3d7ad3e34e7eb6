/*
 * Stores a PostgreSQL host and port as Host and Port children of a PostgreSQL root element in an
 * XML file. The parameterless overloads derive the path from the IDiretorioService base directory.
 * Writing creates the folder and a template file when they are absent, then finds or appends each
 * child and saves. Reading creates nothing and reports a missing file, a wrong root or a missing
 * child through a failed Result.
 */
using Belvevik.DataTools.PostgreSQL.Gap.Dtos;
using Belvevik.DataTools.PostgreSQL.Gap.Interfaces;
using System;
using System.IO;
using System.Xml;

namespace Belvevik.DataTools.PostgreSQL.Gap.Services
{
    public class PostgreConfigService : IPostgreConfigService
    {
        #region [ ATRIBUTOS ]

        /// <summary>
        /// Template for a new file, holding only the XML declaration and an empty root, so
        /// SetHostConfig can append Host and Port under it.
        /// </summary>
        private const string ArquivoVazio = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<PostgreSQL>\r\n</PostgreSQL>";

        private const string ElementoRoot = "PostgreSQL";
        private const string ElementoHost = "Host";
        private const string ElementoPort = "Port";

        private const string MessageElementoNaoEncontrado = "Erro ao obter o elemento {0} do xml.";
        private const string MessageArquivoNaoEncontrado = "Arquivo {0} não encontrado.";

        private const string CaminhoRelativo = @"Gap\PostgreSQL\Server\";
        private const string NomeArquivoConfiguracao = "PostgreConfig.xml";

        private readonly IDiretorioService _diretorioService;

        #endregion
        public PostgreConfigService(IDiretorioService diretorioService)
        {
            _diretorioService = diretorioService ?? throw new ArgumentNullException(nameof(diretorioService));
        }

        public Result<string> SetHostConfig(HostInfo hostInfo)
        {
            return SetHostConfig(hostInfo, ObterNomeCompletoArquivoConfiguracao());
        }

        public Result<string> SetHostConfig(HostInfo hostInfo, string fullFileName)
        {
            var erro = string.Empty;
            // Makes sure the file exists before Load, which would otherwise throw for a missing
            // file; an existing file is left as it is.
            CreatePostgreConfig(fullFileName);

            XmlDocument doc = new XmlDocument();
            // A null resolver stops the loader from fetching external DTDs or entities that the
            // file references.
            doc.XmlResolver = null;
            doc.Load(fullFileName);

            // An existing file with a different root element is reported as an error and not
            // overwritten; the template always has the expected root.
            if (doc.DocumentElement?.Name != PostgreConfigService.ElementoRoot)
            {
                erro = string.Format(MessageElementoNaoEncontrado, PostgreConfigService.ElementoRoot);
                return new Result<string>(false, String.Empty, erro);
            }

            // With creation enabled these calls do not return null: a missing Host or Port is
            // appended to the root, and an existing one has its content replaced.
            var elementoHost = ObterElemento(doc, doc.DocumentElement, PostgreConfigService.ElementoHost, true);
            elementoHost.InnerXml = hostInfo.Host;

            var elementoPort = ObterElemento(doc, doc.DocumentElement, PostgreConfigService.ElementoPort, true);
            elementoPort.InnerXml = hostInfo.Port;

            doc.Save(fullFileName);

            // On success Data holds the whole saved document as an XML string, and Erro stays
            // empty.
            return new Result<string>(true, doc.InnerXml, erro);
        }

        public Result<HostInfo> TryGetHostInfo()
        {
            return TryGetHostInfo(ObterNomeCompletoArquivoConfiguracao());
        }

        public Result<HostInfo> TryGetHostInfo(string fullFileName)
        {
            var erro = string.Empty;
            // Unlike SetHostConfig, a missing file here yields a failed Result with null Data
            // instead of being created.
            if (!File.Exists(fullFileName))
            {
                erro = string.Format(MessageArquivoNaoEncontrado, fullFileName);
                return new Result<HostInfo>(false, null, erro);
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fullFileName);

            if (doc.DocumentElement?.Name != PostgreConfigService.ElementoRoot)
            {
                erro = string.Format(MessageElementoNaoEncontrado, PostgreConfigService.ElementoRoot);
                return new Result<HostInfo>(false, null, erro);
            }

            var nodeHost = ObterElemento(doc, doc.DocumentElement, PostgreConfigService.ElementoHost);
            if (nodeHost == null)
            {
                erro = string.Format(MessageElementoNaoEncontrado, PostgreConfigService.ElementoHost);
                return new Result<HostInfo>(false, null, erro);
            }

            var nodePort = ObterElemento(doc, doc.DocumentElement, PostgreConfigService.ElementoPort);
            if (nodePort == null)
            {
                erro = string.Format(MessageElementoNaoEncontrado, PostgreConfigService.ElementoPort);
                return new Result<HostInfo>(false, null, erro);
            }

            // An element that exists but is empty makes the HostInfo constructor throw
            // ArgumentNullException, which propagates to the caller.
            var hostInfo = new HostInfo(nodeHost.InnerText, nodePort.InnerText);
            return new Result<HostInfo>(true, hostInfo, string.Empty);
        }

        /// <summary>
        /// Pega o XmlNode do elemento solicitado.
        /// </summary>
        /// <param name="doc">XmlDocument que contém o nodePai.</param>
        /// <param name="nodePai">Elemento pai do nodeProcurado.</param>
        /// <param name="nomeNode">Nome do node que será procurado.</param>
        /// <param name="criarSeNaoExiste">Cria o elemento caso não exista.</param>
        private XmlNode ObterElemento(XmlDocument doc, XmlNode nodePai, string nomeNode, bool criarSeNaoExiste = false)
        {
            if (nodePai == null)
            {
                throw new InvalidOperationException($"nodePai é nulo ao obter o elemento.");
            }

            if (string.IsNullOrWhiteSpace(nomeNode))
            {
                throw new InvalidOperationException($"nomeNode é nulo ao obter o elemento.");
            }

            // The XPath ./name matches only direct children of nodePai; if there are several, the
            // first in document order is returned.
            XmlNode retorno = nodePai.SelectSingleNode($"./{nomeNode}");

            // Without creation a missing child returns null, which TryGetHostInfo turns into a
            // failed Result.
            if (retorno == null && criarSeNaoExiste)
            {
                retorno = doc.CreateElement(nomeNode);
                nodePai.AppendChild(retorno);
            }

            return retorno;
        }

        private void CreatePostgreConfig(string fullFileName)
        {
            // Only a missing file gets the template; Directory.CreateDirectory also creates any
            // missing parent folders.
            if(!File.Exists(fullFileName))        
            {
                string path = Path.GetDirectoryName(fullFileName);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                File.WriteAllText(fullFileName, ArquivoVazio);
            }
        }

        private string ObterNomeCompletoArquivoConfiguracao()
        {
            // For example, a base directory X:\Base gives
            // X:\Base\Gap\PostgreSQL\Server\PostgreConfig.xml; a null base directory makes
            // Path.Combine throw.
            return Path.Combine(_diretorioService.ObterBelvevikDiretorio(), CaminhoRelativo, NomeArquivoConfiguracao);
        }
    }
}
