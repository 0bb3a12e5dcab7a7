/*
 * Client proxy for the Averbar SOAP operation. Invoke serializes the four arguments as children of
 * an Averbar element in the tempuri.org namespace and posts them to the proxy's Url. It then
 * returns the deserialized reply element, which the method casts to RetornoAverbacao.
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Repositorio.Services.WS.Averbacao
{
    /// <summary>
    /// Proxy SOAP (document/literal) do web service de averbação de seguro.
    /// </summary>
    [WebServiceBinding(Name = "AverbacaoSoap", Namespace = "http://tempuri.org/")]
    public class Averbacao : SoapHttpClientProtocol
    {
        #region Métodos

        [SoapDocumentMethod("http://tempuri.org/Averbar", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public RetornoAverbacao Averbar(string chaveAcesso, int grupo, int empresa, long sequencia)
        {
            // Invoke returns the return value first, so [0] is the result. The array order must
            // follow the method's parameters because Invoke pairs them by position.
            return (RetornoAverbacao)this.Invoke("Averbar", new object[] { chaveAcesso, grupo, empresa, sequencia })[0];
        }

        #endregion
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetornoAverbacao
    {
        public SituacaoEnvio SituacaoEnvio { get; set; }
        public string MensagemCompleta { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public enum SituacaoEnvio
    {
        /// <summary>
        /// The reply carries the situation as the text 1, 2 or 3, and XmlEnum maps each to its
        /// member; any other text makes deserialization throw.
        /// </summary>
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2,
        [XmlEnum("3")] Item3
    }
}
