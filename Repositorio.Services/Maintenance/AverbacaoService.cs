/*
 * Loads the runtime settings of the service registered under code 3, the value
 * LogIncluir.enuCodigoServico gives AverbacaoService. The constructor makes sure a
 * gerenciamentoservico row exists for that code, then reads each setting through
 * ConsultaParametro, which inserts any missing parameter with its default and converts the stored
 * text. Failures go to the Windows event log and are rethrown, so no half-filled instance is
 * returned.
 */
using Repositorio.DAL.Repositorios;
using Repositorio.Util;
using System;
using System.Diagnostics;
using System.Linq;

namespace Repositorio.Services.Maintenance
{
    public class AverbacaoService
    {
        public AverbacaoService()
        {
            using (var _repgerenciamentoservico = new gerenciamentoservicoRepositorio())
            {
                int nCodigoServico = 3;
                try
                {
                    var registro = _repgerenciamentoservico.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();

                    // Inserting the service row on first use lets a fresh database work; later
                    // instances find it and skip the insert.
                    if (registro == null)
                    {
                        _repgerenciamentoservico.Adicionar(new Entidades.gerenciamentoservico()
                        {
                            codigoservico = nCodigoServico,
                            descricao = "",
                            nome = "AverbacaoService",
                        });

                        _repgerenciamentoservico.SaveAll();
                    }

                    ConsultaParametro cp = new ConsultaParametro();

                    // Each cast must match the enuFormatoCampo passed, since RetornaValor boxes
                    // the converted value; a mismatch throws InvalidCastException.
                    this.logDebug = (bool)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Boolean, "logDebug", "false");
                    this.logError = (bool)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Boolean, "logError", "false");
                    this.logWarning = (bool)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Boolean, "logWarning", "false");
                    this.logSQL = (bool)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Boolean, "logSQL", "false");
                    this.TempoPadraoProcessamento = (int)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Integer, "TempoPadraoProcessamento", "10");
                    // The default string is stored as the parameter value only when the row is
                    // missing; afterwards the database value is used.
                    this.DiasAnterior = (int)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Integer, "DiasAnterior", "60");
                    this.MinutosInclusao = (int)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Integer, "MinutosInclusao", "10");
                    this.UrlAverbacao = (string)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Varchar, "UrlAverbacao", "http://localhost/DrateVio/EDIWS/Averbacao.asmx");
                }
                catch (Exception ex)
                {
                    string cMensagem = (ex.Message == null) ? "" : ex.Message.ToString();
                    string cInnerMensagem = (ex.InnerException == null) ? "" : ex.InnerException.ToString();
                    string cStackTrace = (ex.StackTrace == null) ? "" : ex.StackTrace.ToString();

                    EventoWindows.GravarEvento("AverbacaoService", "ServicoAverbacao", string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", cMensagem, cInnerMensagem, cStackTrace), EventLogEntryType.Error);
                    // Rethrowing after logging makes the constructor fail, so callers such as
                    // LogIncluir never get defaulted flags.
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Set once by the constructor; nothing here reloads them, so a changed parameter is seen
        /// only by a new instance.
        /// </summary>
        public bool logDebug { get; set; }
        public bool logError { get; set; }
        public bool logWarning { get; set; }
        public bool logSQL { get; set; }
        public int TempoPadraoProcessamento { get; set; }
        public int DiasAnterior { get; set; }
        public int MinutosInclusao { get; set; }
        public string UrlAverbacao { get; set; }
    }
}
