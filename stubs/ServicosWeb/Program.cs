// Stand-in for the two web services that can't be had here: the insurance registration
// (Averbacao.asmx) and the EDI service (DrateVioVirtual2.asmx), which talks to the tax authority.
// An HttpListener on the prefixes given on the command line answers their SOAP operations
// (document/literal, namespace http://tempuri.org/), whatever the path, with answers made from
// the request's own values. Nothing is registered, queried or downloaded for real.
// Use: mono ServicosWeb.exe http://localhost:80/DrateVio/EDIWS/
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace ServicosWeb
{
    internal static class Program
    {
        private static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace tns = "http://tempuri.org/";

        private static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            foreach (string prefixo in args) listener.Prefixes.Add(prefixo);
            listener.Start();
            Console.WriteLine("Ouvindo em " + string.Join(", ", args));
            while (true)
            {
                HttpListenerContext contexto = listener.GetContext();
                try
                {
                    Responder(contexto);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    contexto.Response.StatusCode = 500;
                    contexto.Response.Close();
                }
            }
        }

        private static void Responder(HttpListenerContext contexto)
        {
            XElement operacao = XDocument.Load(contexto.Request.InputStream).Root.Element(soap + "Body").Elements().First();
            Func<string, string> valor = nome => (string)operacao.Element(tns + nome);
            string nomeOperacao = operacao.Name.LocalName;
            object[] campos;
            switch (nomeOperacao)
            {
                case "Averbar":
                    campos = string.IsNullOrEmpty(valor("chaveAcesso"))
                        ? new object[] { "SituacaoEnvio", "3", "MensagemCompleta", "Chave de acesso não informada." }
                        : new object[] { "SituacaoEnvio", "2", "MensagemCompleta", string.Format("Averbado, protocolo {0}{1}{2}.", valor("grupo"), valor("empresa"), valor("sequencia").PadLeft(9, '0')) };
                    break;
                case "ConsultarNFeDestinatario":
                    campos = new object[] { "CodigoRetorno", "true", "DescricaoRetorno", string.Format("NF-e consultadas para grupo {0}, empresa {1}, filial {2}, unidade {3}.", valor("grupo"), valor("empresa"), valor("filial"), valor("unidade")) };
                    break;
                case "EnviarLoteDocumentoEletronicoLote":
                    campos = string.IsNullOrEmpty(valor("chaveAcesso"))
                        ? new object[] { "SituacaoProcessamento", "3", "Mensagem", "Chave de acesso não informada." }
                        : new object[] { "SituacaoProcessamento", "1", "Mensagem", string.Format("Lote {0} do grupo {1}, empresa {2} ({3}) processado.", valor("numeroLote"), valor("grupo"), valor("empresa"), valor("uf")) };
                    break;
                case "DownloadNFeDestinatarioSeq":
                    campos = new object[] { "CodigoRetorno", "true", "DescricaoRetorno", string.Format("XML da sequência {0} baixado para grupo {1}, empresa {2}, filial {3}.", valor("sequencia"), valor("grupo"), valor("empresa"), valor("filial")) };
                    break;
                default:
                    throw new InvalidOperationException("Operação desconhecida: " + nomeOperacao);
            }

            XElement resultado = new XElement(tns + (nomeOperacao + "Result"));
            for (int i = 0; i < campos.Length; i += 2) resultado.Add(new XElement(tns + (string)campos[i], campos[i + 1]));
            XDocument resposta = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
                new XElement(soap + "Body", new XElement(tns + (nomeOperacao + "Response"), resultado))));

            byte[] corpo = Encoding.UTF8.GetBytes(resposta.Declaration + resposta.ToString(SaveOptions.DisableFormatting));
            contexto.Response.ContentType = "text/xml; charset=utf-8";
            contexto.Response.ContentLength64 = corpo.Length;
            contexto.Response.OutputStream.Write(corpo, 0, corpo.Length);
            contexto.Response.Close();
        }
    }
}
