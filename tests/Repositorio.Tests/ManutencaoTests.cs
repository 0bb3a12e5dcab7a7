using System;
using System.IO;
using System.Linq;
using Repositorio.Services.Maintenance;
using Xunit;

namespace Repositorio.Tests
{
    public class ManutencaoTests
    {
        [Fact]
        public void RetornaValor_GravaPadraoNaPrimeiraLeituraEDepoisDevolveOValorGravadoConvertido()
        {
            Banco.Executar("delete from gerenciamentoservico_parametro where codigoservico = 9");
            var cp = new ConsultaParametro();

            Assert.Equal(5, cp.RetornaValor(9, ConsultaParametro.enuFormatoCampo.Integer, "Intervalo", "5"));
            Assert.Equal("5", Banco.Consultar("select valorparametro from gerenciamentoservico_parametro where codigoservico = 9 and nomeparametro = 'Intervalo' and formatoparametro = 2").Single());

            Banco.Executar("update gerenciamentoservico_parametro set valorparametro = '7' where codigoservico = 9");
            Assert.Equal(7, cp.RetornaValor(9, ConsultaParametro.enuFormatoCampo.Integer, "Intervalo", "5"));
            Assert.Equal(true, cp.RetornaValor(9, ConsultaParametro.enuFormatoCampo.Boolean, "Ativo", "True"));
        }

        [Fact]
        public void GravarLog_GravaNoBancoSoONivelLigadoENoArquivoQuandoLigado()
        {
            string pasta = Path.Combine(Path.GetTempPath(), "logteste" + Guid.NewGuid().ToString("N"));
            Banco.Executar("delete from logservico where codigoservico = 2");
            Banco.Parametro(2, "logDebug", "true");
            Banco.Parametro(2, "logError", "false");
            Banco.Parametro(2, "logArquivo", "true");
            Banco.Parametro(2, "CaminhoLog", pasta);
            Banco.Parametro(2, "nomeArquivoLog", "logTeste");
            try
            {
                var log = new LogIncluir(LogIncluir.enuCodigoServico.CleanService);
                long proxima = Convert.ToInt64(Banco.Consultar("select last_value + is_called::int from logservico_seq").Single());
                log.GravarLog(LogIncluir.enuTipoLog.Debug, "rotina", "mensagem debug");
                log.GravarLog(LogIncluir.enuTipoLog.Error, "rotina", "mensagem erro");

                Assert.Equal(new[] { "mensagem debug" }, Banco.Mensagens(2));
                Assert.Equal(proxima, Convert.ToInt64(Banco.Consultar("select sequencia from logservico where codigoservico = 2").Single()));
                string[] linhas = File.ReadAllLines(Directory.GetFiles(pasta, "logTeste_*.txt").Single());
                Assert.Equal(2, linhas.Length);
                Assert.EndsWith(" - mensagem erro", linhas[1]);
            }
            finally
            {
                Banco.Parametro(2, "logArquivo", "false");
            }
        }
    }
}
