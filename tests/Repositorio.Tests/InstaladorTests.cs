using System;
using System.Collections;
using System.Configuration;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using CleanService;
using Xunit;

namespace Repositorio.Tests
{
    public class InstaladorTests
    {
        [Fact]
        public void Install_GravaAConexaoDosParametrosNoConfigDoServico()
        {
            string pasta = Path.Combine(Path.GetTempPath(), "instalacao" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            string servico = Path.Combine(pasta, "CleanService.exe");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CleanService.exe"), servico);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CleanService.exe.config"), servico + ".config");

            // A segunda instalação corrige a primeira.
            foreach (string banco in new[] { "BancoErrado", "BancoNovo" })
            {
                var instalador = new ProjectInstaller();
                instalador.Context = new InstallContext();
                instalador.Context.Parameters["DbHost"] = "127.0.0.1";
                instalador.Context.Parameters["DbPort"] = "5433";
                instalador.Context.Parameters["DbName"] = banco;
                instalador.Context.Parameters["assemblypath"] = servico;
                instalador.Install(new Hashtable());
            }

            var conexoes = ConfigurationManager.OpenExeConfiguration(servico).ConnectionStrings.ConnectionStrings
                .Cast<ConnectionStringSettings>().Where(c => c.Name.Equals("ConnDB", StringComparison.OrdinalIgnoreCase)).ToList();
            Assert.Equal("ConnDB", conexoes.Single().Name);
            Assert.Equal("Server=127.0.0.1;port=5433;Database=BancoNovo;User Id=postgres;", conexoes.Single().ConnectionString);
        }

        private static void LerChaveTeste()
        {
            AppDomain.CurrentDomain.SetData("lido", ProjectInstaller.LerConfiguracao("chaveTeste", ProjectInstaller.enuSecao.AppSettings));
        }

        [Fact]
        public void GravarConfiguracao_ONovoInicioDoProgramaLeOValorGravado()
        {
            string valor = "valor " + Guid.NewGuid();
            ProjectInstaller.GravarConfiguracao("chaveTeste", valor, ProjectInstaller.enuSecao.AppSettings);

            // O Mono só lê a configuração na partida: a leitura vem de um novo domínio do programa.
            AppDomain dominio = AppDomain.CreateDomain("leitura", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                dominio.DoCallBack(LerChaveTeste);
                Assert.Equal(valor, dominio.GetData("lido"));
            }
            finally
            {
                AppDomain.Unload(dominio);
            }
        }
    }
}
