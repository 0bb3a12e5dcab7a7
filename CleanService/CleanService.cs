using System;
using System.ComponentModel;
using System.ServiceProcess;
using Repositorio.Util;
using System.Diagnostics;
using System.Threading;
using Repositorio.Services.AgendamentoCleanService;

namespace CleanService
{
    /// <summary>
    /// Windows service whose work runs on one looping thread started in OnStart, so the start
    /// request returns at once instead of blocking.
    /// </summary>
    public class CleanService : ServiceBase
    {
        #region Atributos

        private Thread threadServico;

        //Sinalizado no OnStop para encerrar o laço da thread do serviço
        private readonly ManualResetEvent eventoParada = new ManualResetEvent(false);

        #endregion

        #region Construtores

        public CleanService()
        {
            // Sets ServiceName to "Service1", which must match the name ProjectInstaller
            // registers.
            InitializeComponent();
        }

        #endregion

        #region Métodos

        protected override void OnStart(string[] args)
        {
            try
            {
                eventoParada.Reset();
                //Thread para não blockar o fluxo global do Serviço
                threadServico = new Thread(new ThreadStart(VerificarAgendamentos));
                // Background thread, so it ends with the process when the service stops.
                threadServico.IsBackground = true;
                threadServico.Start();
            }
            catch (Exception ex)
            {
                //Tratamento de Excessão
                string Message = (ex.Message == null ? "" : ex.Message.ToString());
                string InnerException = (ex.InnerException == null ? "" : ex.InnerException.ToString());
                string StackTrace = (ex.StackTrace == null ? "" : ex.StackTrace.ToString());
                EventoWindows.GravarEvento("CleanService", "ServicoLimpeza", "Message: " + Message + ";\r\n InnerException: " + InnerException + ";\r\n StackTrace: " + StackTrace, EventLogEntryType.Error);
                // If the worker thread cannot be started, the service stops instead of running
                // with no work.
                this.Stop();
            }
        }

        protected override void OnStop()
        {
            eventoParada.Set();
        }

        /// <summary>
        /// Loops until the service stops: one round of schedule checks, then a wait that OnStop ends.
        /// A failed round is logged and the loop keeps going, so the next attempt waits a full
        /// interval. The interval is read from agendamento.ParametroSistema after each round.
        /// </summary>
        private void VerificarAgendamentos()
        {
            Agendamento agendamento = new Agendamento();

            while (!eventoParada.WaitOne(0))
            {
                try
                {
                    //Busca agendamentos anexos ao Banco
                    agendamento.VerificarAgendamentos();
                }
                catch (Exception ex)
                {
                    //Tratamento de Excessão
                    string Message = (ex.Message == null ? "" : ex.Message.ToString());
                    string InnerException = (ex.InnerException == null ? "" : ex.InnerException.ToString());
                    string StackTrace = (ex.StackTrace == null ? "" : ex.StackTrace.ToString());
                    EventoWindows.GravarEvento("CleanService", "ServicoLimpeza", "Message: " + Message + ";\r\n InnerException: " + InnerException + ";\r\n StackTrace: " + StackTrace, EventLogEntryType.Error);
                }
                //Busca Tempo de intervalo do serviço
                eventoParada.WaitOne(BuscaTempoPadrao(agendamento.ParametroSistema.TempoPadraoProcessamento));
            }
        }

        /// <summary>
        /// Turns a minute count into a TimeSpan, so 5 gives 00:05:00. Returns TimeSpan.Zero if the
        /// conversion fails.
        /// </summary>
        private TimeSpan BuscaTempoPadrao(int TempoMinuto)
        {
            TimeSpan tempoAFK = new TimeSpan();

            // If the conversion throws, the error is logged and the calling thread is aborted.
            // That thread is the scheduling loop, and it is not restarted.
            try
            {
                tempoAFK = new TimeSpan(0, TempoMinuto, 0);
            }
            catch (Exception ex)
            {
                //Tratamento de Excessão
                string Message = (ex.Message == null ? "" : ex.Message.ToString());
                string InnerException = (ex.InnerException == null ? "" : ex.InnerException.ToString());
                string StackTrace = (ex.StackTrace == null ? "" : ex.StackTrace.ToString());
                EventoWindows.GravarEvento("CleanService", "ServicoLimpeza", "Message: " + Message + ";\r\n InnerException: " + InnerException + ";\r\n StackTrace: " + StackTrace, EventLogEntryType.Error);

                //Termina o Serviço
                threadServico.Abort("Erro na busca do tempo padrão: " + ex.Message);
            }

            return tempoAFK;
        }

        #endregion

        #region Objetos Gerados Automaticamente

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }
        #endregion

        #endregion
    }
}
