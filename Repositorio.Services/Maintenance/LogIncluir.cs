/*
 * Writes service log messages to a text file, a database table, or both, according to per-service
 * settings. The constructor picks the settings class matching the service code, whose own
 * constructor reads or creates the stored parameters, and copies the flags and file details into
 * fields. GravarLog writes every message to the file when file logging is on and inserts a
 * logservico row only when the flag for that message type is on; GravaLog sends SQL text through
 * GravarLog as an SQL entry.
 */
using System;
using Repositorio.Entidades;
using Repositorio.Util;
using Repositorio.DAL.Repositorios;

namespace Repositorio.Services.Maintenance
{
    public class LogIncluir
    {
        /// <summary>
        /// The numbers equal the codigoservico each settings class uses and are stored in
        /// logservico.codigoservico.
        /// </summary>
        public enum enuCodigoServico
        {
            MDService = 1,
            CleanService = 2,
            AverbacaoService = 3
        }

        /// <summary>
        /// Stored as logservico.tipolog; each type has its own enabling flag.
        /// </summary>
        public enum enuTipoLog
        {
            Debug = 1,
            Error = 2,
            Warning = 3,
            SQL = 4
        }

        /// <summary>
        /// False unless the chosen settings class turns file output on; it is the only check before
        /// writing to the file.
        /// </summary>
        bool bLogArquivo;

        bool bLogServicoDebug;
        bool bLogServicoError;
        bool bLogServicoWarning;
        bool bLogServicoSQL;

        string cNomeArquivo;
        string cCaminhoLog;

        enuCodigoServico nCodigoServico;

        /// <summary>
        /// Takes the flags, file name and folder from the settings class for the service.
        /// AverbacaoService has no file settings, so its name and path stay null and it logs to the
        /// database only.
        /// </summary>
        public LogIncluir(enuCodigoServico pCodigoServico)
        {
            nCodigoServico = pCodigoServico;
            // An enum value outside the three cases leaves every flag false and the names null, so
            // GravarLog writes nothing.
            switch (nCodigoServico)
            {
                case enuCodigoServico.MDService:
                    {
                        MDService o = new MDService();
                        bLogServicoDebug = o.logDebug;
                        bLogServicoError = o.logError;
                        bLogServicoWarning = o.logWarning;
                        bLogServicoSQL = o.logSQL;
                        bLogArquivo = o.logArquivo;
                        cNomeArquivo = o.nomeArquivoLog;
                        cCaminhoLog = o.CaminhoLog;
                        break;
                    }
                case enuCodigoServico.CleanService:
                    {
                        CleanService o = new CleanService();
                        bLogServicoDebug = o.logDebug;
                        bLogServicoError = o.logError;
                        bLogServicoWarning = o.logWarning;
                        bLogServicoSQL = o.logSQL;
                        bLogArquivo = o.logArquivo;
                        cNomeArquivo = o.nomeArquivoLog;
                        cCaminhoLog = o.CaminhoLog;
                        break;
                    }
                case enuCodigoServico.AverbacaoService:
                    {
                        AverbacaoService o = new AverbacaoService();
                        bLogServicoDebug = o.logDebug;
                        bLogServicoError = o.logError;
                        bLogServicoWarning = o.logWarning;
                        bLogServicoSQL = o.logSQL;
                        break;
                    }
            }

            // The timestamp is taken once here, so all messages from this instance go to the same
            // file and an instance created in another minute starts a new one; the result looks
            // like base_yyyyMMdd_HHmm.txt.
            if (!String.IsNullOrEmpty(cNomeArquivo)) // Montar o nome do arquivo validando a existencia.
            {
                cNomeArquivo = cNomeArquivo + "_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + ".txt";
            }
        }

        public void GravarLog(enuTipoLog pTipoLog,
                              String pRotina,
                              String pMensagem,
                              int? pTipoDocumento = null,
                              int? pGrupo = null,
                              int? pEmpresa = null,
                              int? pFilial = null,
                              int? pUnidade = null,
                              int? pDiferenciadorNumero = null,
                              int? pSerie = null,
                              int? pNumeroSequencia = null,
                              String pCnpjCpfCodigoEmissor = null,
                              DateTime? pDtEmissao = null
                              )
        {
            // File output ignores pTipoLog and the type flags, so with logArquivo on even disabled
            // types are written to the file.
            if (bLogArquivo)
            {
                Arquivo.GravarArquivo(cCaminhoLog, cNomeArquivo, "Data: " + DateTime.Now.ToString("dd/MM/yyyy - HH:mm:ss") + " - " + pMensagem);
            }

            // Example: an Error message with logError false and logArquivo true reaches the file
            // but creates no row.
            if ((pTipoLog == enuTipoLog.Debug && this.bLogServicoDebug) || (pTipoLog == enuTipoLog.Error && this.bLogServicoError) || (pTipoLog == enuTipoLog.SQL && this.bLogServicoSQL) || (pTipoLog == enuTipoLog.Warning && this.bLogServicoWarning)) // Só incluir no banco caso esta opção esteja ativa
            {
                using (var repLog = new logservicoRepositorio())
                {
                    var nLogServico = new logservico();
                    
                    // The key comes from repLog.Sequence for logservico before the row is added; a
                    // new repository per message means one save per call.
                    nLogServico.sequencia = repLog.Sequence("logservico");
                    nLogServico.codigoservico = (int)nCodigoServico;
                    nLogServico.datahora = DateTime.Now;
                    nLogServico.tipolog = (int)pTipoLog;
                    nLogServico.rotina = pRotina;
                    nLogServico.mensagem = pMensagem;
                    nLogServico.contexto = pMensagem;
                    nLogServico.tipodocumento = pTipoDocumento;
                    nLogServico.grupo = pGrupo;
                    nLogServico.empresa = pEmpresa;
                    nLogServico.filial = pFilial;
                    nLogServico.unidade = pUnidade;
                    nLogServico.diferenciadornumero = pDiferenciadorNumero;
                    nLogServico.serie = pSerie;
                    nLogServico.numerosequencia = pNumeroSequencia;
                    nLogServico.cnpjcpfcodigoemissor = pCnpjCpfCodigoEmissor;
                    nLogServico.dtemissao = pDtEmissao;
                    repLog.Adicionar(nLogServico);
                    repLog.SaveAll();
                }
            }
        }

        /// <summary>
        /// Matching is by substring after ToUpper, so any text containing one of the four words,
        /// even inside another word, is logged; a null sql throws on ToUpper.
        /// </summary>
        public void GravaLog(string sql)
        {
            if ( (sql.ToUpper().IndexOf("SELECT",0) >= 0) ||
                 (sql.ToUpper().IndexOf("INSERT",0) >= 0) ||
                 (sql.ToUpper().IndexOf("DELETE",0) >= 0) ||
                 (sql.ToUpper().IndexOf("UPDATE",0) >= 0) )
            {
                // The rotina is this.ToString(), which, as LogIncluir does not override it, is the
                // full type name; the entry still needs logSQL on to reach the database.
                this.GravarLog(enuTipoLog.SQL, this.ToString(), sql, null, null, null, null, null, null, null, null, null, null);
            
            }

        }
    }
}
