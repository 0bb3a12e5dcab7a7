/*
 * Loads the settings of service code 1, named MDService in LogIncluir.enuCodigoServico: log flags,
 * file logging details, a processing time value and a web service address. As in the other
 * settings classes, the constructor registers the gerenciamentoservico row if absent, then fetches
 * each parameter through ConsultaParametro, which persists missing ones with the defaults given
 * here. Any exception is recorded in the Windows event log with message, inner exception and stack
 * trace, then rethrown.
 */
using Repositorio.DAL.Repositorios;
using Repositorio.Util;
using System;
using System.Diagnostics;
using System.Linq;


namespace Repositorio.Services.Maintenance
{
    public class MDService
    {
        public MDService()
        {
            // The repository is disposed when the constructor ends, including when the catch
            // rethrows, because the try sits inside the using block.
            using (var _repgerenciamentoservico = new gerenciamentoservicoRepositorio())
            {
                int nCodigoServico = 1;
                try
                {
                    var registro = _repgerenciamentoservico.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();

                    // A missing row is created with an empty descricao; an existing row serves
                    // only as proof of registration.
                    if (registro == null)
                    {
                        _repgerenciamentoservico.Adicionar(new Entidades.gerenciamentoservico()
                        {
                            codigoservico = nCodigoServico,
                            descricao = "",
                            nome = "MDService",
                        });

                        _repgerenciamentoservico.SaveAll();
                    }

                    ConsultaParametro cp = new ConsultaParametro();

                    this.logDebug = (bool)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Boolean, "logDebug", "false");
                    this.logError = (bool)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Boolean, "logError", "false");
                    this.logWarning = (bool)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Boolean, "logWarning", "false");
                    this.logSQL = (bool)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Boolean, "logSQL", "false");
                    // These three values are copied by LogIncluir into its file settings;
                    // nomeArquivoLog is a base name that LogIncluir extends with a timestamp and
                    // .txt.
                    this.logArquivo = (bool)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Boolean, "logArquivo", "false");
                    this.nomeArquivoLog = (string)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Varchar, "nomeArquivoLog", "logMDService");
                    this.CaminhoLog = (string)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Varchar, "CaminhoLog", "C:\\Temp");
                    this.TempoPadraoProcessamento = (int)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Integer, "TempoPadraoProcessamento", "15");
                    // Each parameter costs a lookup and, on first use, an insert and save, so
                    // every construction runs one query per setting.
                    this.UrlWSDrateviovirtual2 = (string)cp.RetornaValor(nCodigoServico, ConsultaParametro.enuFormatoCampo.Varchar, "UrlWSDrateviovirtual2", "http://localhost/DrateVio/EDIWS/DrateVioVirtual2.asmx");
                }
                catch (Exception ex)
                {
                    string cMensagem = (ex.Message == null) ? "" : ex.Message.ToString();
                    string cInnerMensagem = (ex.InnerException == null) ? "" : ex.InnerException.ToString();
                    string cStackTrace = (ex.StackTrace == null) ? "" : ex.StackTrace.ToString();

                    EventoWindows.GravarEvento("MD-SERVICE", "MANIFESTACAODESTINATARIO", string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", cMensagem, cInnerMensagem, cStackTrace), EventLogEntryType.Error);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Values are fixed at construction; LogIncluir builds a new MDService each time it is
        /// created, which rereads them.
        /// </summary>
        public bool logDebug { get; set; }
        public bool logError { get; set; }
        public bool logWarning { get; set; }
        public bool logSQL { get; set; }
        public bool logArquivo { get; set; }
        public string nomeArquivoLog { get; set; }
        public string CaminhoLog { get; set; }
        public int TempoPadraoProcessamento { get; set; }
        public string UrlWSDrateviovirtual2 { get; set; }
    }
}
