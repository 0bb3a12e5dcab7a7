using System.Diagnostics;

namespace Repositorio.Util
{
    public static class EventoWindows
    {
        #region Métodos

        /// <summary>
        /// Grava a mensagem no log de eventos do Windows, criando a origem no log informado
        /// quando ela ainda não existe.
        /// </summary>
        public static void GravarEvento(string origem, string log, string mensagem, EventLogEntryType tipo)
        {
            if (!EventLog.SourceExists(origem))
            {
                EventLog.CreateEventSource(origem, log);
            }
            EventLog.WriteEntry(origem, mensagem, tipo);
        }

        #endregion
    }
}
