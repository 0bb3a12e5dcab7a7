/*
 * Runs one pass of a job over the database hierarchy. It walks active groups, then companies, then
 * branches, each in code order. For each branch it asks the DrateVioVirtual2 web service to query
 * received NF-e for the branch's first active unit. It then sends each pending registered event's
 * batch and, when the batch is accepted, downloads the document XML unless one is already stored.
 * Consultar holds the whole flow and relies on the constructor having copied the service URL from
 * MDService. Failures are logged and do not stop the pass: errors inside one branch are caught per
 * branch, and any other error ends the pass with an Error entry.
 */
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Services.Maintenance;
using Repositorio.Services.WS.Drateviovirtual2;
using Repositorio.Util;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;

namespace Repositorio.Services.ManifestacaoDestinatario {
    /// <summary>
    /// Has no state besides the settings object, the shared logger and the URL, so each call to
    /// Consultar opens its own repositories and disposes them at the end.
    /// </summary>
    public class Consulta {
        /// <summary>
        /// Created with the instance; the constructor reads the web service URL from it, so it must
        /// be set before the constructor body runs.
        /// </summary>
        public MDService ParametroSistema = new MDService();
        /// <summary>
        /// Every repository receives this logger's GravaLog, so database messages and the job's own
        /// messages go to the same service log.
        /// </summary>
        LogIncluir log = new LogIncluir(LogIncluir.enuCodigoServico.MDService);

        private string cUrlWebService;

        /// <summary>
        /// Reads the URL once; a later change to ParametroSistema does not reach cUrlWebService.
        /// </summary>
        public Consulta()
        {
            this.cUrlWebService = ParametroSistema.UrlWSDrateviovirtual2;
        }

        /// <summary>
        /// Runs one full pass. It returns nothing; the outcome of each web service call is only
        /// written to the log.
        /// </summary>
        public void Consultar()
        {
            // One client with a fixed URL serves every query, batch upload and download in the
            // pass.
            DrateVioVirtual2 webService = new DrateVioVirtual2();
            webService.Url = this.cUrlWebService;
            // These repositories live for the whole pass and are disposed at the end; the two used
            // for successful batches are opened and closed per event instead.
            grupoRepositorio grupoR = new grupoRepositorio(log.GravaLog);
            empresaRepositorio empresaR = new empresaRepositorio(log.GravaLog);
            filialRepositorio filialR = new filialRepositorio(log.GravaLog);
            unidadeRepositorio unidadeR = new unidadeRepositorio(log.GravaLog);
            empresa_configuracaoRepositorio ecR = new empresa_configuracaoRepositorio(log.GravaLog);
            documentoeletronicoeventoregistradoRepositorio deER = new documentoeletronicoeventoregistradoRepositorio(log.GravaLog);

            // cDescricao is a scratch string overwritten before every log call.
            string cDescricao = "Inicio MD - Service";
            log.GravarLog(LogIncluir.enuTipoLog.Debug, this.ToString() + ".Consultar", cDescricao);

            try
            {
                // Only the connection string's name is logged, as an empty string when the ConnDB
                // entry is missing. The pass goes on either way, since the repositories open their
                // own connections.
                var conexao = System.Configuration.ConfigurationManager.ConnectionStrings["ConnDB"];
                cDescricao = string.Format("Conexão: {0}", conexao == null ? "" : conexao.Name);
                log.GravarLog(LogIncluir.enuTipoLog.Debug, this.ToString() + ".Consultar", cDescricao);

                // Ordering by codigo makes each pass visit groups, companies and branches in the
                // same order, so the log can be followed.
                foreach (var gp in grupoR.Get(x => x.ativoinativo == 1).OrderBy(x => x.codigo))
                {
                    foreach (var em in empresaR.Get((x => x.ativoinativo == 1 && x.grupo == gp.codigo)).OrderBy(x => x.codigo))
                    {
                        // Loaded once per company and shared by all of its branches, because the
                        // web service key is kept per group and company.
                        var configEmpresa = ecR.Find(gp.codigo, em.codigo);

                        foreach (var fl in filialR.Get((x => x.ativoinativo == 1 && x.grupo == gp.codigo && x.empresa == em.codigo)).OrderBy(x => x.codigo))
                        {
                            // Only one unit per branch is queried, the lowest-coded active one.
                            // For example, with active units 3 and 7 the query uses unit 3.
                            var unidade = unidadeR.Get((x => x.ativoinativo == 1 && x.grupo == gp.codigo && x.empresa == em.codigo && x.filial == fl.codigo)).OrderBy(x => x.codigo).FirstOrDefault();

                            // The query is skipped when the branch has no active unit, but the
                            // event processing below still runs for that branch.
                            if (unidade != null)
                            {                                
                                // A false CodigoRetorno is logged as an error and processing
                                // continues. A failed query, or a call that throws (timeout,
                                // network), does not stop the event processing for this branch.
                                RetornoDrateVioVirtual2Simples vRetorno;
                                try
                                {
                                    // The unit is the fourth argument; the later XML download
                                    // passes the branch code in that position instead.
                                    vRetorno = webService.ConsultarNFeDestinatario(gp.codigo, em.codigo, fl.codigo, unidade.codigo);
                                }
                                catch (Exception ex)
                                {
                                    // Turning the exception into a failed result sends it through
                                    // the same logging path as a failure reported by the service.
                                    vRetorno = new RetornoDrateVioVirtual2Simples() { CodigoRetorno = false, DescricaoRetorno = ex.Message };
                                }

                                //Sucesso na consulta
                                if (vRetorno.CodigoRetorno == false)
                                    cDescricao = string.Format("Erro (Retorno do EDIWS método \"ConsultarNFeDestinatario\" paramêtros({0},{1},{2},{3})): ", gp.codigo, em.codigo, fl.codigo, unidade.codigo) + vRetorno.DescricaoRetorno;
                                else
                                    cDescricao = string.Format("Efetuada consulta com sucesso, método \"ConsultarNFeDestinatario\" paramêtros({0},{1},{2},{3})): ", gp.codigo, em.codigo, fl.codigo, unidade.codigo) + vRetorno.DescricaoRetorno;

                                // The level follows CodigoRetorno: Debug when it is true, Error
                                // when it is false.
                                log.GravarLog(vRetorno.CodigoRetorno ? LogIncluir.enuTipoLog.Debug : LogIncluir.enuTipoLog.Error, this.ToString() + ".Consultar", cDescricao);
                            }
                            else
                            {
                                // A branch with no active unit is worth a Warning only. Nothing
                                // else changes, because its events are still handled below.
                                cDescricao = string.Format("Filial não possui unidade ativa, grupo: {0}, empresa: {1}, filial: {2}. ", gp.codigo, em.codigo, fl.codigo);
                                log.GravarLog(LogIncluir.enuTipoLog.Warning, this.ToString() + ".Consultar", cDescricao);
                            }

                            // This catch covers one branch only. An exception stops the rest of
                            // that branch's events, but the loops go on with the next branch.
                            try
                            {   
                                // Picks the branch's events with situacaoeventoespecifico 1 and
                                // tipoinclusao 2, oldest sequence first, matched on the document's
                                // group, company and branch.
                                foreach (documentoeletronicoeventoregistrado reg in deER.Get(x => x.grupodocumento == gp.codigo &&
                                                                                                  x.empresadocumento == em.codigo &&
                                                                                                  x.filialdocumento == fl.codigo &&
                                                                                                  x.situacaoeventoespecifico == 1 &&
                                                                                                  x.tipoinclusao == 2).OrderBy(y => y.sequencia))
                                {
                                    // Without a batch number nothing can be sent, so the event is
                                    // logged with its sequence and skipped.
                                    if (reg.numerolote != null)
                                    {
                                        // configEmpresa comes from ecR.Find for the whole company,
                                        // not for the branch. It is not checked for null before
                                        // the key is read, so a missing row throws here. That
                                        // exception is caught by the per-branch handler.
                                        if (!string.IsNullOrEmpty(configEmpresa.chaveacessowebservicedocumentoeletronico))
                                        {
                                            // The batch is sent per event, using the document's
                                            // group and company plus the branch's UF.
                                            // Convert.ToInt32 throws if numerolote is not numeric
                                            // or does not fit in an int.
                                            RetornoDrateVioVirtual2 RetornoEnvLoteDocEletronico = webService.EnviarLoteDocumentoEletronicoLote(configEmpresa.chaveacessowebservicedocumentoeletronico, reg.grupodocumento, reg.empresadocumento, fl.uf, 143, Convert.ToInt32(reg.numerolote));
                                            // Only SituacaoProcessamento.Item1 counts as an
                                            // accepted batch; any other status falls through to
                                            // the Warning after the else.
                                            if (RetornoEnvLoteDocEletronico.SituacaoProcessamento == SituacaoProcessamento.Item1)
                                            {
                                                // Opened per accepted event and disposed by the
                                                // using block.
                                                using (manifestacaodestinatarioRepositorio MDeR = new manifestacaodestinatarioRepositorio(log.GravaLog))
                                                {
                                                    // The manifestation is found by the event's
                                                    // numerosequenciadocumento, the same value given to
                                                    // the download call.
                                                    var MDe = MDeR.Find(reg.numerosequenciadocumento);

                                                    // An accepted batch with no matching manifestation
                                                    // is logged as a Warning, and no download is tried.
                                                    if (MDe != null)
                                                    {
                                                        using (xmldocumentoeletronicoRepositorio xmldocumentoeletronicoR = new xmldocumentoeletronicoRepositorio(log.GravaLog))
                                                        {
                                                            // The XML is downloaded only when no row with the
                                                            // same group, company and access key exists, so
                                                            // running the job again does not download a document
                                                            // twice.
                                                            if (xmldocumentoeletronicoR.Get(x => x.grupo == MDe.grupo && x.empresa == MDe.empresa && x.chaveacesso == MDe.chaveacesso).FirstOrDefault() == null)
                                                            {
                                                                // Download failures are logged but not retried here;
                                                                // the event gets no other handling in this pass.
                                                                RetornoDrateVioVirtual2Simples vRetornoXML = webService.DownloadNFeDestinatarioSeq(reg.grupodocumento, reg.empresadocumento, fl.codigo, reg.numerosequenciadocumento);

                                                                //Sucesso na consulta
                                                                if (vRetornoXML.CodigoRetorno == false)
                                                                    cDescricao = string.Format("Erro (Retorno do EDIWS método \"DownloadNFeDestinatarioSeq\" paramêtros({0},{1},{2},{3})): ", reg.grupodocumento, reg.empresadocumento, fl.codigo, reg.numerosequenciadocumento) + vRetornoXML.DescricaoRetorno;
                                                                else
                                                                    cDescricao = string.Format("Efetuada consulta com sucesso, método \"DownloadNFeDestinatarioSeq\" paramêtros({0},{1},{2},{3})): ", reg.grupodocumento, reg.empresadocumento, fl.codigo, reg.numerosequenciadocumento) + vRetornoXML.DescricaoRetorno;

                                                                // The sequence number goes into the log's
                                                                // document-sequence slot so the entry can be traced
                                                                // to the event.
                                                                log.GravarLog(vRetornoXML.CodigoRetorno ? LogIncluir.enuTipoLog.Debug : LogIncluir.enuTipoLog.Error, this.ToString() + ".Consultar", cDescricao, 141, null, null, null, null, null, null, reg.numerosequenciadocumento, null);
                                                            }
                                                            else
                                                            {
                                                                // An XML that is already stored is logged at Debug
                                                                // level only, because no action is needed.
                                                                cDescricao = string.Format("Chave de acesso: {0}, já está disponível para grupo: {1}, empresa: {2}.", MDe.chaveacesso, MDe.grupo, MDe.empresa);
                                                                log.GravarLog(LogIncluir.enuTipoLog.Debug, this.ToString() + ".Consultar", cDescricao, 141, null, null, null, null, null, null, reg.numerosequenciadocumento, null);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Logged with the sequence number so that the
                                                        // missing manifestation can be found later.
                                                        cDescricao = string.Format("Manifestação destinatário de sequência: {0}, não foi encontrada.", reg.numerosequenciadocumento);
                                                        log.GravarLog(LogIncluir.enuTipoLog.Warning, this.ToString() + ".Consultar", cDescricao, 141, null, null, null, null, null, null, reg.numerosequenciadocumento, null);
                                                    }
                                                }

                                                //Sucesso no envio
                                                continue;
                                            }
                                            else
                                                cDescricao = string.Format("Retorno do EDIWS método \"EnviarLoteDocumentoEletronicoLote\" paramêtros({0},{1},{2},{3}, 143, {4}): ", "***", gp.codigo, em.codigo, fl.uf, Convert.ToInt32(reg.numerolote)) + RetornoEnvLoteDocEletronico.Mensagem;
                                                // Runs only when the batch was not accepted, since
                                                // the accepted branch ends with continue. The
                                                // message shows "***" where the access key was
                                                // passed, so the key is not written to the log.
                                                log.GravarLog(LogIncluir.enuTipoLog.Warning, this.ToString() + ".Consultar", cDescricao, 141, null, null, null, null, null, null, reg.numerosequenciadocumento, null);
                                        }
                                        else
                                        {
                                            // An empty key makes every batched event of the
                                            // company stop here, because configEmpresa is the same
                                            // for all of its branches.
                                            cDescricao = string.Format("Campo \"empresa_configuracao.chaveacessowebservicedocumentoeletronico\" não está preenchido grupo: {0}, empresa: {1}.",gp.codigo,em.codigo);
                                            log.GravarLog(LogIncluir.enuTipoLog.Warning, this.ToString() + ".Consultar", cDescricao);
                                        }
                                    }
                                    else
                                    {
                                        // The event's own sequencia goes into the message, not
                                        // numerosequenciadocumento, which is the value the other
                                        // event messages use.
                                        cDescricao = string.Format("DocumentoEletronicoEventoRegistrado sem número de lote, sequencia: {0} ", reg.sequencia);
                                        log.GravarLog(LogIncluir.enuTipoLog.Warning, this.ToString() + ".Consultar", cDescricao);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Each part falls back to an empty string so the formatted message
                                // always builds.
                                string cMensagemi = (e.Message == null ? "" : e.Message.ToString());
                                string cInnerExceptioni = (e.InnerException == null ? "" : e.InnerException.ToString());
                                string cStackTracei = (e.StackTrace == null ? "" : e.StackTrace.ToString());

                                // The error goes both to the Windows event log and to the service
                                // log, so it is still recorded somewhere if one of the two cannot
                                // be written.
                                EventoWindows.GravarEvento("MD-SERVICE", "MANIFESTACAODESTINATARIO", string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", cMensagemi, cInnerExceptioni, cStackTracei), EventLogEntryType.Error);

                                cDescricao = string.Format("Message: {0}," + Environment.NewLine +
                                                                              " InnerException: {1}," + Environment.NewLine +
                                                                              " StackTrace: {2}", cMensagemi, cInnerExceptioni, cStackTracei);
                                log.GravarLog(LogIncluir.enuTipoLog.Error, this.ToString() + ".Consultar", cDescricao);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Reached for errors outside the per-branch block, such as a failed group,
                // company, branch or unit query. These end the pass at the point where they occur.
                string cMensagem = (e.Message == null ? "" : e.Message.ToString());
                string cInnerException = (e.InnerException == null ? "" : e.InnerException.ToString());
                string cStackTrace = (e.StackTrace == null ? "" : e.StackTrace.ToString());

                // Same two-way reporting as the per-branch handler, under the same source and
                // category names.
                EventoWindows.GravarEvento("MD-SERVICE", "MANIFESTACAODESTINATARIO", string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", cMensagem, cInnerException, cStackTrace), EventLogEntryType.Error);

                cDescricao = string.Format("Message: {0}," + Environment.NewLine +
                                                              " InnerException: {1}," + Environment.NewLine +
                                                              " StackTrace: {2}", cMensagem, cInnerException, cStackTrace);
                log.GravarLog(LogIncluir.enuTipoLog.Error, this.ToString() + ".Consultar", cDescricao);
            }

            // Written whether the pass completed or ended early in the outer catch.
            cDescricao = "Fim - MD - Service";
            log.GravarLog(LogIncluir.enuTipoLog.Debug, this.ToString() + ".Consultar", cDescricao);

            // Errors from the loops are caught above, so the repositories are still disposed in
            // those cases.
            grupoR.Dispose();
            empresaR.Dispose();
            filialR.Dispose();
            unidadeR.Dispose();
            ecR.Dispose();
            deER.Dispose();
        }
    }
}
