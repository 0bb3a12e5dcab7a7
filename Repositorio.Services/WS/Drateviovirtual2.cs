/*
 * Client proxy for three SOAP operations on the EDI service. Each method posts its arguments,
 * wrapped in an element named after the operation in the tempuri.org namespace, to the proxy's Url
 * and casts the first item Invoke returns. The query and download operations share
 * RetornoDrateVioVirtual2Simples, which holds a success flag and a text. The batch send returns
 * RetornoDrateVioVirtual2, whose situation is one of three coded values.
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Repositorio.Services.WS.Drateviovirtual2
{
    /// <summary>
    /// Proxy SOAP (document/literal) do web service EDI da manifestação do destinatário.
    /// </summary>
    [WebServiceBinding(Name = "DrateVioVirtual2Soap", Namespace = "http://tempuri.org/")]
    public class DrateVioVirtual2 : SoapHttpClientProtocol
    {
        #region Métodos

        /// <summary>
        /// No constructor here sets Url, so callers must set it before any operation is invoked.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/ConsultarNFeDestinatario", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2Simples ConsultarNFeDestinatario(int grupo, int empresa, int filial, int unidade)
        {
            // Invoke returns the return value at index 0, followed by any out values, so [0] is
            // the deserialized result.
            return (RetornoDrateVioVirtual2Simples)this.Invoke("ConsultarNFeDestinatario", new object[] { grupo, empresa, filial, unidade })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/EnviarLoteDocumentoEletronicoLote", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2 EnviarLoteDocumentoEletronicoLote(string chaveAcesso, int grupo, int empresa, string uf, int tipoDocumento, int numeroLote)
        {
            // Under the wrapped style, parameter names become element names in the request, such
            // as numeroLote. Renaming a parameter therefore changes the message the service
            // receives.
            return (RetornoDrateVioVirtual2)this.Invoke("EnviarLoteDocumentoEletronicoLote", new object[] { chaveAcesso, grupo, empresa, uf, tipoDocumento, numeroLote })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DownloadNFeDestinatarioSeq", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2Simples DownloadNFeDestinatarioSeq(int grupo, int empresa, int filial, int sequencia)
        {
            // The reply holds only the success flag and a description, not the downloaded document
            // itself.
            return (RetornoDrateVioVirtual2Simples)this.Invoke("DownloadNFeDestinatarioSeq", new object[] { grupo, empresa, filial, sequencia })[0];
        }

        #endregion
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetornoDrateVioVirtual2Simples
    {
        /// <summary>
        /// Despite its name, this is a flag that XmlSerializer reads from the text true or false.
        /// </summary>
        public bool CodigoRetorno { get; set; }
        public string DescricaoRetorno { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetornoDrateVioVirtual2
    {
        public SituacaoProcessamento SituacaoProcessamento { get; set; }
        public string Mensagem { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public enum SituacaoProcessamento
    {
        /// <summary>
        /// The wire values 1 to 3 map through XmlEnum, and a value outside them makes
        /// deserialization throw.
        /// </summary>
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2,
        [XmlEnum("3")] Item3
    }
}
