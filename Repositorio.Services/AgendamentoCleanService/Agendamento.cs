using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using Repositorio.DAL.Funcoes;
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Services.Maintenance;
using Repositorio.Util;

namespace Repositorio.Services.AgendamentoCleanService
{
    /// <summary>
    /// Checks the active deletion schedules and starts one thread per schedule whose window either
    /// opens within the next hour or is already open. It is meant to be called repeatedly, so later
    /// windows are picked up on a later call.
    /// </summary>
    public class Agendamento
    {
        public CleanService ParametroSistema = new CleanService();
        private readonly LogIncluir log = new LogIncluir(LogIncluir.enuCodigoServico.CleanService);
        /// <summary>
        /// Sequences of schedules that already have a running thread. DeletarRegistro adds the
        /// sequence when it starts and removes it in its finally block, so each sequence gets only
        /// one thread. The list is shared by those threads: every access locks it.
        /// </summary>
        private List<int> SequenciaAgendamentoAtivo = new List<int>();

        public void VerificarAgendamentos()
        {
            string mensagemLog;
            try
            {
                mensagemLog = "Verificando agendamentos ativos.";
                this.log.GravarLog(LogIncluir.enuTipoLog.Debug, this + ".VerificarAgendamentos", mensagemLog);

                //Buscar as agendamentos a serem processados
                using (agendamentodelecaoregistroRepositorio _agendamentodelecaoregistroRepositorio = new agendamentodelecaoregistroRepositorio(log.GravaLog))
                {
                    // Only schedules with ativoinativo == 1 are considered. Inactive ones are
                    // never started, even if they are due.
                    foreach (agendamentodelecaoregistro agendamento in _agendamentodelecaoregistroRepositorio.Get(x => x.ativoinativo == 1))
                    {
                        mensagemLog = string.Format("Verificando agendamento de sequencia: {0}.", agendamento.sequencia);
                        this.log.GravarLog(LogIncluir.enuTipoLog.Debug, this + ".VerificarAgendamentos", mensagemLog);

                        //Validar se o agendamento atual já esta ativo
                        bool agendamentoAtivo;
                        lock (this.SequenciaAgendamentoAtivo) agendamentoAtivo = this.SequenciaAgendamentoAtivo.Contains(agendamento.sequencia);
                        if (!agendamentoAtivo)
                        {
                            //Verificar se o dia da semana que esta sendo executado o serviço atende uma das configurações de execução do agendamento
                            if ((DateTime.Now.DayOfWeek == DayOfWeek.Sunday && agendamento.executardomingo != 1) ||
                                (DateTime.Now.DayOfWeek == DayOfWeek.Monday && agendamento.executarsegunda != 1) ||
                                (DateTime.Now.DayOfWeek == DayOfWeek.Tuesday && agendamento.executarterca != 1) ||
                                (DateTime.Now.DayOfWeek == DayOfWeek.Wednesday && agendamento.executarquarta != 1) ||
                                (DateTime.Now.DayOfWeek == DayOfWeek.Thursday && agendamento.executarquinta != 1) ||
                                (DateTime.Now.DayOfWeek == DayOfWeek.Friday && agendamento.executarsexta != 1) ||
                                (DateTime.Now.DayOfWeek == DayOfWeek.Saturday && agendamento.executarsabado != 1))
                            {
                                // Skips a schedule whose flag for today's weekday is not 1. The
                                // weekday is read again on each comparison.
                                continue;
                            }

                            //Montar a hora inicial e final da configuração do agendamento
                            var culture = new System.Globalization.CultureInfo("pt-BR");
                            // Builds today's date with the schedule's time of day through the
                            // pt-BR "dd/MM/yyyy HH:mm:ss" format, then subtracts now. For example,
                            // at 08:20 with hrexecucaoinicial 09:00 the difference is 00:40, which
                            // becomes the thread's wait. A final hour earlier than the initial one
                            // (a window past midnight) is taken on the next day.
                            var DiferencaHoraExecucaoInicial = Convert.ToDateTime(DateTime.Now.ToString("dd/MM/yyyy", culture) + " " + agendamento.hrexecucaoinicial.ToString("HH:mm:ss", culture), culture) - DateTime.Now;
                            var DiferencaHoraExecucaoFinal = Convert.ToDateTime(DateTime.Now.ToString("dd/MM/yyyy", culture) + " " + agendamento.hrexecucaofinal.ToString("HH:mm:ss", culture), culture) - DateTime.Now;
                            if (agendamento.hrexecucaofinal.TimeOfDay < agendamento.hrexecucaoinicial.TimeOfDay) DiferencaHoraExecucaoFinal += new TimeSpan(1, 0, 0, 0);

                            // Starts the thread ahead of time only when the start is strictly
                            // between now and one hour from now. A difference of exactly zero or
                            // exactly one hour falls through to the other checks.
                            if (DiferencaHoraExecucaoInicial > new TimeSpan(0) && DiferencaHoraExecucaoInicial < new TimeSpan(1, 0, 0))
                            {
                                mensagemLog = string.Format("Incluindo thread para o agendamento de sequencia: {0}.", agendamento.sequencia);
                                this.log.GravarLog(LogIncluir.enuTipoLog.Debug, this + ".VerificarAgendamentos", mensagemLog);

                                //Iniciar a thread para processar o registro atual do agendamento, o mesmo será executado assim que a hora atual  esteja no intervalo maximo de 1 hora a partir da hora atual
                                Thread newThread = new Thread(() => this.DeletarRegistro(agendamento, DiferencaHoraExecucaoInicial));
                                newThread.IsBackground = true;
                                newThread.Start();
                            }
                            else if (DiferencaHoraExecucaoInicial < new TimeSpan(0) && DiferencaHoraExecucaoFinal > new TimeSpan(0))
                            {
                                mensagemLog = string.Format("Incluindo thread para o agendamento de sequencia: {0}.", agendamento.sequencia);
                                this.log.GravarLog(LogIncluir.enuTipoLog.Debug, this + ".VerificarAgendamentos", mensagemLog);


                                //Iniciar a thread para processar o registro atual do agendamento
                                Thread newThread = new Thread(() => this.DeletarRegistro(agendamento, new TimeSpan(0)));
                                newThread.IsBackground = true;
                                newThread.Start();
                            }
                        }
                        else
                        {
                            // A thread is still running for this sequence, so no second one is
                            // started.
                            mensagemLog = string.Format("Já existe thread ativa para o agendamento de sequencia: {0}.", agendamento.sequencia);
                            this.log.GravarLog(LogIncluir.enuTipoLog.Debug, this + ".VerificarAgendamentos", mensagemLog);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error goes to both the Windows event log and the service log and is not
                // rethrown. The next call checks the schedules again from the start.
                var mensagemErro = e.Message == null ? "" : e.Message.ToString();
                var innerException = e.InnerException == null ? "" : e.InnerException.ToString();
                var stackTrace = e.StackTrace == null ? "" : e.StackTrace.ToString();
                EventoWindows.GravarEvento("CleanService", "ServicoLimpeza",
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", mensagemErro,
                        innerException, stackTrace), EventLogEntryType.Error);

                mensagemLog = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", mensagemErro, innerException, stackTrace);
                this.log.GravarLog(LogIncluir.enuTipoLog.Error, this + ".VerificarAgendamentos", mensagemLog);
            }
        }

        /// <summary>
        /// Waits TempoEspera, then deletes in batches until the configured end time or until a
        /// batch deletes nothing. Callers pass only positive or zero waits.
        /// </summary>
        private void DeletarRegistro(agendamentodelecaoregistro agendamento, TimeSpan TempoEspera)
        {
            string mensagemLog;

            //Adiciona o agendamento atual na lista de agendamento ativos
            lock (this.SequenciaAgendamentoAtivo) this.SequenciaAgendamentoAtivo.Add(agendamento.sequencia);

            try
            {
                mensagemLog = String.Format("Iniciando agendamento, sequencia: {0}, hora inicial: {1}, tempo até a execução: {2}.", agendamento.sequencia, agendamento.hrexecucaoinicial.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), TempoEspera.ToString());
                this.log.GravarLog(LogIncluir.enuTipoLog.Debug, this + ".DeletarRegistro", mensagemLog);

                //Realiza a espera para o agendamento ocorrer na hora da configuração
                Thread.Sleep(TempoEspera);

                //Variavel que controla se a tabela esta vazio
                bool TabelaVazio = false;

                //Montar a hora inicial e final da configuração do agendamento
                var culture = new System.Globalization.CultureInfo("pt-BR");
                // The final hour is fixed here, on the next day when it is earlier than the initial
                // one (a window past midnight).
                var HoraExecucaoFinal = Convert.ToDateTime(DateTime.Now.ToString("dd/MM/yyyy", culture) + " " + agendamento.hrexecucaofinal.ToString("HH:mm:ss", culture), culture);
                if (agendamento.hrexecucaofinal.TimeOfDay < agendamento.hrexecucaoinicial.TimeOfDay) HoraExecucaoFinal = HoraExecucaoFinal.AddDays(1);

                //Enquanto não chega a hora fnal da configuração e não retorna registros a serem excluídos
                while (HoraExecucaoFinal - DateTime.Now > new TimeSpan(0) && !TabelaVazio)
                {
                    //realiza a montagem da condição a partir dos dados do agendamento
                    fnc_agendamentodelecaoregistro_montarcondicao retornoMontagemCondicao;

                    using (fnc_agendamentodelecaoregistro_montarcondicaoFuncao _fnc_agendamentodelecaoregistro_montarcondicaoFuncao = new fnc_agendamentodelecaoregistro_montarcondicaoFuncao(log.GravaLog))
                        retornoMontagemCondicao = _fnc_agendamentodelecaoregistro_montarcondicaoFuncao.ExecuteProc("fnc_agendamentodelecaoregistro_montarcondicao", agendamento.sequencia.ToString()).FirstOrDefault();

                    // When building the condition fails, TabelaVazio stays false. The loop tries
                    // again right away until the end time.
                    if (!retornoMontagemCondicao.retorno)
                    {
                        mensagemLog = string.Format("Ocorre um erro ao montar a condição para o agendamento de sequencia {0}, retorno: {1}.", agendamento.sequencia, retornoMontagemCondicao.mensagem);
                        this.log.GravarLog(LogIncluir.enuTipoLog.Error, this + ".DeletarRegistro", mensagemLog);                        
                    }
                    else
                    {
                        mensagemLog = string.Format("Condição montada com sucesso para o agendamento de sequencia {0}, condição: {1}.", agendamento.sequencia, retornoMontagemCondicao.condicao);
                        this.log.GravarLog(LogIncluir.enuTipoLog.Debug, this + ".DeletarRegistro", mensagemLog);

                        //executa o processo de deleção para o agendamento
                        using (fnc_delecaodinamica_registroFuncao _fnc_delecaodinamica_registroFuncao = new fnc_delecaodinamica_registroFuncao(log.GravaLog))
                        {
                            // Arguments in order: table name and date field, each quoted with
                            // single quotes doubled; days to keep; batch size; the built condition
                            // quoted, or NULL when empty; and "true".
                            fnc_delecaodinamica_registro retornoDelecao = _fnc_delecaodinamica_registroFuncao.ExecuteProc("fnc_delecaodinamica_registro", new string[] { "'" + (agendamento.nometabela ?? "").Replace("'", "''") + "'", "'" + (agendamento.campodatafiltro ?? "").Replace("'", "''") + "'", agendamento.qtddiapermanece.ToString(), agendamento.qtddelecaoregistro.ToString(), (!String.IsNullOrEmpty(retornoMontagemCondicao.condicao) ? "'" + retornoMontagemCondicao.condicao + "'" : "NULL"), "true" }).FirstOrDefault();

                            //Se o retorno da quantidade de registros processados pela procedure de delação for 0, significa que a tabela não possui mais registros para serem deletados e dessa forma o processamento do agendamento atual deve ser finalizado
                            if (retornoDelecao.linhasafetadas == 0)
                                TabelaVazio = true;

                            if (retornoDelecao.retorno)
                            {
                                // Here mensagem is logged as the number of deleted records.
                                mensagemLog = String.Format("Os registros da tabela {0} foram excluidos com sucesso, total de registros excluídos: {1}.", agendamento.nometabela,retornoDelecao.mensagem);
                                this.log.GravarLog(LogIncluir.enuTipoLog.Debug, this + ".DeletarRegistro", mensagemLog);
                            }
                            else
                            {
                                mensagemLog = String.Format("Ocorre um erro ao tentar exclui os registros da tabela {0}, retorno: {1}.", agendamento.nometabela, retornoDelecao.mensagem);
                                this.log.GravarLog(LogIncluir.enuTipoLog.Error, this + ".DeletarRegistro", mensagemLog);
                            }                           
                        }
                    }
                }

                mensagemLog = String.Format("Finalizando agendamento, sequencia: {0}, hora final: {1}.", agendamento.sequencia, agendamento.hrexecucaofinal.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
                this.log.GravarLog(LogIncluir.enuTipoLog.Debug, this + ".DeletarRegistro", mensagemLog);
            }
            catch (Exception e)
            {
                var mensagemErro = e.Message == null ? "" : e.Message.ToString();
                var innerException = e.InnerException == null ? "" : e.InnerException.ToString();
                var stackTrace = e.StackTrace == null ? "" : e.StackTrace.ToString();
                EventoWindows.GravarEvento("CleanService", "ServicoLimpeza",
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", mensagemErro,
                        innerException, stackTrace), EventLogEntryType.Error);

                mensagemLog = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", mensagemErro, innerException, stackTrace);                
                this.log.GravarLog(LogIncluir.enuTipoLog.Error, this + ".DeletarRegistro", mensagemLog);
            }
            finally
            {
                //remove o agendamento atual da lista de agendamento ativos
                lock (this.SequenciaAgendamentoAtivo) this.SequenciaAgendamentoAtivo.Remove(agendamento.sequencia);
            }
        }
    }
}
