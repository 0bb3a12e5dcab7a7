using System;
using System.Configuration;
using System.IO;

namespace Repositorio.Util
{
    public static class Arquivo
    {
        #region Propriedades

        /// <summary>
        /// Bloqueio das gravações: várias threads gravam no mesmo arquivo de log.
        /// </summary>
        private static readonly object bloqueioArquivo = new object();

        #endregion

        #region Métodos

        /// <summary>
        /// Acrescenta o texto como uma linha ao arquivo, criando a pasta e o arquivo quando não
        /// existem. Uma linha por vez quando chamado de várias threads.
        /// </summary>
        public static void GravarArquivo(string caminho, string nomeArquivo, string texto)
        {
            lock (bloqueioArquivo)
            {
                Directory.CreateDirectory(caminho);
                File.AppendAllText(Path.Combine(caminho, nomeArquivo), texto + Environment.NewLine);
            }
        }

        /// <summary>
        /// Lê a seção connectionStrings do arquivo de configuração informado, procurado na pasta
        /// do programa em execução.
        /// </summary>
        public static ConnectionStringsSection getConnectionString(string nomeArquivo)
        {
            ExeConfigurationFileMap mapa = new ExeConfigurationFileMap();
            mapa.ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, nomeArquivo);
            return ConfigurationManager.OpenMappedExeConfiguration(mapa, ConfigurationUserLevel.None).ConnectionStrings;
        }

        #endregion
    }
}
