/*
 * Registers the Windows service to run under LocalSystem and start automatically, then writes a
 * PostgreSQL connection string built from installer parameters into the service executable's
 * config. Install runs the base installers first and only then opens, edits and saves that config.
 * Two static helpers write or read one key in either the connection strings or the app settings
 * section of the running process's own config, with enuSecao choosing the section.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Configuration.Install;
using System.IO;
using System.ServiceProcess;

namespace CleanService
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        /// <summary>
        /// Picks which config section the static helpers work on; any value other than
        /// ConnectionString is treated as AppSettings.
        /// </summary>
        public enum enuSecao
        {
            ConnectionString = 0,
            AppSettings = 1
        }
        public ProjectInstaller()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Instala serviço do windowns.
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Install(IDictionary stateSaver)
        {
            // Lets the child installers register the service before the config is touched.
            base.Install(stateSaver);

            // Parameters come from the install command line, such as /DbHost=localhost; a missing
            // one reads as null and becomes empty text in the concatenation below.
            string dbHost = this.Context.Parameters["DbHost"];
            string dbPort = this.Context.Parameters["DbPort"];
            string dbName = this.Context.Parameters["DbName"];
            string baseUrl = this.Context.Parameters["Url"];

            #region Rescreve a String de Conexão
            // With DbHost=localhost, DbPort=5432 and DbName=limpeza this gives
            // "Server=localhost;port=5432;Database=limpeza;User Id=postgres;" under the Npgsql
            // provider.
            ConnectionStringSettings conStringSettings = new ConnectionStringSettings("ConnDB", "Server=" + dbHost + ";port=" + dbPort + ";Database=" + dbName + ";User Id=postgres;", "Npgsql");
            #endregion

            #region Endereço para gravação do ConnectionString
            string baseDirectory = Path.Combine(Path.GetDirectoryName(Context.Parameters["assemblypath"]), @"..");
            string StrPath = Context.Parameters["assemblypath"];
            #endregion

            #region Grava String de Conexão no App.config CleanService
            // Opens the file at the assembly path with ".config" appended, not the installer's own
            // config.
            Configuration oConfigAtual = ConfigurationManager.OpenExeConfiguration(StrPath);
            // Removing the old entry first means Add replaces any earlier ConnDB entry.
            oConfigAtual.ConnectionStrings.ConnectionStrings.Remove("ConnDB");
            oConfigAtual.ConnectionStrings.ConnectionStrings.Add(conStringSettings);
            oConfigAtual.Save();
            #endregion
        }

        public static void GravarConfiguracao(string pChave, string pValor, enuSecao pSecao)
        {
            // Opens the config of the process that is currently running.
            Configuration Config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            if (pSecao == enuSecao.ConnectionString)
            {
                Config.ConnectionStrings.ConnectionStrings.Remove(pChave);
            }
            else
            {
                Config.AppSettings.Settings.Remove(pChave);
            }
            // Both branches remove and save first, so the value written below replaces any earlier
            // value for the key.
            Config.Save();

            if (pSecao == enuSecao.ConnectionString)
            {
                Config.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings(pChave, pValor));
            }
            else
            {
                Config.AppSettings.Settings.Add(pChave, pValor);
            }
            Config.Save();
        }

        public static string LerConfiguracao(string pChave, enuSecao pSecao)
        {

            if (pSecao == enuSecao.ConnectionString)
            {
                // The key must exist, because the indexer returns null for an unknown key and
                // calling ToString on it throws.
                return ConfigurationManager.ConnectionStrings[pChave].ToString();
            }
            else
            {
                return ConfigurationManager.AppSettings[pChave].ToString();
            }
        }

        #region Objetos gerados automaticamente pelo Windowns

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
            this.serviceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceProcessInstaller
            // 
            this.serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.serviceProcessInstaller.Password = null;
            this.serviceProcessInstaller.Username = null;
            // 
            // serviceInstaller
            // 
            this.serviceInstaller.Description = "Serviço para manuteção de tabelas.";
            this.serviceInstaller.DisplayName = "CleanService";
            this.serviceInstaller.ServiceName = "Service1";
            this.serviceInstaller.StartType = ServiceStartMode.Automatic;

            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller,
            this.serviceInstaller});

        }
        #endregion
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ServiceProcessInstaller serviceProcessInstaller;
        /// <summary>
        /// Its ServiceName "Service1" matches the ServiceName that CleanService sets, which links
        /// the installed service to that class.
        /// </summary>
        private ServiceInstaller serviceInstaller;
        #endregion
    }
}
