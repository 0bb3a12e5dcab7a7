/*
 * Looks for pending insurance registration records of document type 6 and sends each one to the
 * registration web service, unless the document already appears in a manifest composition.
 * Candidates are records in situation 1 or 2, emitted within the last DiasAnterior days and
 * included at least MinutosInclusao minutes ago. Each record runs in its own try/catch, so a
 * failure is logged and the loop moves on to the next record. The outer catch covers failures
 * outside that per-record handling. The configuration and composition repositories are opened
 * before the try and disposed after it.
 */
using Repositorio.Services.Maintenance;
using System;
using System.Diagnostics;
using System.Linq;
using Repositorio.DAL.Repositorios;
using Repositorio.Util;

namespace Repositorio.Services.Averbacao
{
    public class Averbacao
    {
        private readonly LogIncluir log = new LogIncluir(LogIncluir.enuCodigoServico.AverbacaoService);

        public AverbacaoService ParametroSistema = new AverbacaoService();

        /// <summary>
        /// Read once in the constructor, so replacing ParametroSistema afterwards does not change
        /// the URL used by VerificarAverbacaoPendente.
        /// </summary>
        private string cUrlWebService;

        public Averbacao()
        {
            cUrlWebService = ParametroSistema.UrlAverbacao;
        }

        public void VerificarAverbacaoPendente()
        {
            WS.Averbacao.Averbacao objAverbacao = new WS.Averbacao.Averbacao();
            objAverbacao.Url = cUrlWebService;

            empresa_configuracaoRepositorio configuracaoRepositorio = new empresa_configuracaoRepositorio(log.GravaLog);
            manifesto_composicaoRepositorio composicaoRepositorio = new manifesto_composicaoRepositorio(log.GravaLog);

            var mensagemLog = "";

            try
            {
                using (averbacaoseguroRepositorio averbacaoseguroRepositorio = new averbacaoseguroRepositorio(log.GravaLog))
                {
                    // For example, with DiasAnterior 3, only documents emitted within the last 3
                    // days from now are considered.
                    DateTime dtEmissaoFiltro = DateTime.Now.AddDays(-ParametroSistema.DiasAnterior);
                    // With MinutosInclusao 10 at 14:00, only records included at or before 13:50
                    // qualify. Newer ones wait for a later run.
                    DateTime dtInclusaoFiltro = DateTime.Now - new TimeSpan(0, ParametroSistema.MinutosInclusao, 0);

                    foreach (var averbacao in averbacaoseguroRepositorio.Get(x => (x.situacao == 1 || x.situacao == 2) && x.tipodocumento == 6 && x.dtemissaodocumento >= dtEmissaoFiltro && x.dtinc <= dtInclusaoFiltro))
                    {
                        try
                        {
                            var empresaCfg = configuracaoRepositorio.Find(averbacao.grupo, averbacao.empresa);

                            // A composition row that matches every document key field means the
                            // document is part of a manifest. FirstOrDefault gives null when no
                            // row matches.
                            var composicao = composicaoRepositorio.Get(x => x.tipodocumento == 6 && x.grupo == averbacao.grupo && x.empresa == averbacao.empresa && x.filialdocumento == averbacao.filialdocumento && x.unidadedocumento == averbacao.unidadedocumento && x.diferenciadornumerodocumento == averbacao.diferenciadornumerodocumento && x.seriedocumento == averbacao.seriedocumento && x.numerodocumento == averbacao.numerodocumento).FirstOrDefault();

                            // Only documents with no matching composition are sent for
                            // registration. Manifested ones are just logged at Debug level in the
                            // else branch.
                            if (composicao == null)
                            {
                                // If Find returns null, reading its access key throws. The inner
                                // catch then logs the exception and the loop continues with the
                                // next record.
                                var seguro = objAverbacao.Averbar(empresaCfg.chaveacessowebservicedocumentoeletronico, averbacao.grupo, averbacao.empresa, averbacao.sequencia);

                                // Item3 is logged as a processing error and Item2 as a registered
                                // document. Any other SituacaoEnvio value falls into the final
                                // branch and is logged as an error.
                                if (seguro.SituacaoEnvio == WS.Averbacao.SituacaoEnvio.Item3)
                                {
                                    mensagemLog = string.Format("Erro processamento, averbação seguro grupo: {0}, empresa: {1}, sequencia: {2}, Mensagem de retorno: {3}", averbacao.grupo, averbacao.empresa, averbacao.sequencia, seguro.MensagemCompleta);
                                    log.GravarLog(LogIncluir.enuTipoLog.Error, this + ".VerificarAverbacaoPendente", mensagemLog);
                                }
                                else if (seguro.SituacaoEnvio == WS.Averbacao.SituacaoEnvio.Item2)
                                {
                                    mensagemLog = string.Format("Documento averbado, averbação seguro grupo: {0}, empresa: {1}, sequencia: {2}, Mensagem de retorno: {3}",averbacao.grupo, averbacao.empresa, averbacao.sequencia, seguro.MensagemCompleta);
                                    log.GravarLog(LogIncluir.enuTipoLog.Debug,this + ".VerificarAverbacaoPendente", mensagemLog);
                                }
                                else
                                {
                                    mensagemLog = string.Format("Erro, averbação seguro grupo: {0}, empresa: {1}, sequencia: {2}, Mensagem de retorno: {3}", averbacao.grupo, averbacao.empresa, averbacao.sequencia, seguro.MensagemCompleta);
                                    log.GravarLog(LogIncluir.enuTipoLog.Error, this + ".VerificarAverbacaoPendente", mensagemLog);
                                }
                            }
                            else
                            {
                                mensagemLog = string.Format("Documento manifestado não será averbado, Averbação seguro grupo: {0}, empresa: {1}, sequencia: {2}.", averbacao.grupo, averbacao.empresa, averbacao.sequencia);
                                log.GravarLog(LogIncluir.enuTipoLog.Debug, this + ".VerificarAverbacaoPendente", mensagemLog);
                            }
                        }
                        catch (Exception e)
                        {
                            // Per-record failure: it goes to the Windows event log and the service
                            // log, and then the foreach continues.
                            var mensagemErro = e.Message == null ? "" : e.Message.ToString();
                            var innerException = e.InnerException == null ? "" : e.InnerException.ToString();
                            var stackTrace = e.StackTrace == null ? "" : e.StackTrace.ToString();
                            EventoWindows.GravarEvento("AverbacaoService", "ServicoAverbacao", string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", mensagemErro, innerException, stackTrace), EventLogEntryType.Error);

                            mensagemLog = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", mensagemErro, innerException, stackTrace);

                            log.GravarLog(LogIncluir.enuTipoLog.Error, this + ".VerificarAverbacaoPendente", mensagemLog);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Reached when the query or the enumeration itself fails. No further records are
                // processed in this call.
                var mensagemErro = e.Message == null ? "" : e.Message.ToString();
                var innerException = e.InnerException == null ? "" : e.InnerException.ToString();
                var stackTrace = e.StackTrace == null ? "" : e.StackTrace.ToString();
                EventoWindows.GravarEvento("AverbacaoService", "ServicoAverbacao", string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", mensagemErro, innerException, stackTrace), EventLogEntryType.Error);

                mensagemLog = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", mensagemErro, innerException, stackTrace);

                log.GravarLog(LogIncluir.enuTipoLog.Error, this + ".VerificarAverbacaoPendente", mensagemLog);
            }

            // These repositories are not in a using block, so they are released here, once both
            // catches have handled any exception.
            configuracaoRepositorio.Dispose();
            composicaoRepositorio.Dispose();
        }
    }
}
