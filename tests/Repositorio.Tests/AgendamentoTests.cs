/*
 * Integration tests for the scheduled deletion of old rows, run against a real PostgreSQL
 * database. Each test builds throwaway tables, inserts rows into agendamentodelecaoregistro and
 * calls Agendamento.VerificarAgendamentos. It then polls the service-2 log messages until the
 * schedule's finishing message appears or 60 seconds pass, and only then checks row counts and log
 * text. The last test calls fnc_delecaodinamica_registro directly through its Funcao wrapper.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Repositorio.DAL.Funcoes;
using Repositorio.Services.AgendamentoCleanService;
using Xunit;

namespace Repositorio.Tests
{
    public class AgendamentoTests
    {
        public AgendamentoTests()
        {
            // xUnit creates a new instance for each test, so this runs before every one. Without
            // it, schedules or finishing messages left by an earlier test could satisfy
            // AguardarFim early.
            Banco.Executar("delete from agendamentodelecaoregistro; delete from logservico where codigoservico = 2");
        }

        private static void PrepararTabela()
        {
            // Creates seven rows: five dated 20 days back and two dated 2 days back. A 10-day
            // retention should therefore leave exactly the 2 recent rows.
            Banco.Executar("drop table if exists registroteste; create table registroteste (id serial primary key, dtregistro timestamp)");
            Banco.Executar("insert into registroteste (dtregistro) select localtimestamp - interval '20 days' from generate_series(1, 5)");
            Banco.Executar("insert into registroteste (dtregistro) select localtimestamp - interval '2 days' from generate_series(1, 2)");
        }

        /// <summary>
        /// Every schedule filters on dtregistro, keeps 10 days, and sets 1 in ativoinativo and in
        /// each weekday column. lote caps the rows one deletion step removes, and both hour bounds
        /// are SQL expressions spliced into the insert verbatim.
        /// </summary>
        private static void Agendar(int sequencia, string tabela, string horaFinal, int lote = 2, string horaInicial = "current_date")
        {
            Banco.Executar("insert into agendamentodelecaoregistro (sequencia, nometabela, campodatafiltro, qtddiapermanece, qtddelecaoregistro, hrexecucaoinicial, hrexecucaofinal, ativoinativo, executardomingo, executarsegunda, executarterca, executarquarta, executarquinta, executarsexta, executarsabado) " +
                           "values (@p0, @p1, 'dtregistro', 10, @p2, " + horaInicial + ", " + horaFinal + ", 1, 1, 1, 1, 1, 1, 1, 1)", sequencia, tabela, lote);
            Banco.Logs(2, true);
        }

        private static void AguardarFim(int sequencia)
        {
            var relogio = Stopwatch.StartNew();
            // Polls every 200 ms. After 60 seconds it returns anyway, and the asserts then run on
            // whatever state was reached.
            while (!Banco.Mensagens(2).Any(m => m.StartsWith("Finalizando agendamento, sequencia: " + sequencia)) && relogio.Elapsed.TotalSeconds < 60)
                Thread.Sleep(200);
        }

        [Fact]
        public void VerificarAgendamentos_ExcluiEmLotesOsRegistrosAntigosEMantemOsNovos()
        {
            PrepararTabela();
            Agendar(1, "registroteste", "current_date + time '23:59:59'");

            // The test waits for the finishing message instead of relying on this call's return to
            // mean the deletion is done.
            new Agendamento().VerificarAgendamentos();
            AguardarFim(1);

            Assert.Equal(2L, Banco.Consultar("select count(*) from registroteste").Single());
            Assert.Equal(0L, Banco.Consultar("select count(*) from registroteste where dtregistro < localtimestamp - interval '10 days'").Single());
            var lotes = Banco.Mensagens(2).Where(m => m.StartsWith("Os registros da tabela registroteste foram excluidos")).ToList();
            // Five old rows in batches of 2 log the counts 2, 2, 1 and then 0, the last step
            // finding nothing left. Each count is the last word of its message with the trailing
            // period trimmed.
            Assert.Equal(new[] { "2", "2", "1", "0" }, lotes.Select(m => m.Substring(m.LastIndexOf(' ') + 1).TrimEnd('.')));
        }

        [Fact]
        public void VerificarAgendamentos_DoisAgendamentosComLogEmArquivoExcluemAsDuasTabelas()
        {
            // A fresh folder per run, so the single file found in it afterwards is this test's
            // log.
            string pasta = Path.Combine(Path.GetTempPath(), "logagendamento" + Guid.NewGuid().ToString("N"));
            PrepararTabela();
            Banco.Executar("drop table if exists registroteste2; create table registroteste2 as select * from registroteste");
            // registroteste2 now holds the 7 copied rows plus 20 older ones: 25 old and 2 recent.
            Banco.Executar("insert into registroteste2 (dtregistro) select localtimestamp - interval '30 days' from generate_series(1, 20)");
            Agendar(1, "registroteste", "current_date + time '23:59:59'");
            // With lote 1, the 25 old rows of registroteste2 take 25 single-row steps before the
            // table is clean.
            Agendar(3, "registroteste2", "current_date + time '23:59:59'", 1);
            Banco.Parametro(2, "logArquivo", "true");
            Banco.Parametro(2, "CaminhoLog", pasta);
            try
            {
                new Agendamento().VerificarAgendamentos();
                AguardarFim(1);
                AguardarFim(3);
            }
            finally
            {
                // Reset in the finally block so file logging does not carry over into later tests,
                // even when a wait throws.
                Banco.Parametro(2, "logArquivo", "false");
            }

            Assert.Equal(2L, Banco.Consultar("select count(*) from registroteste").Single());
            Assert.Equal(2L, Banco.Consultar("select count(*) from registroteste2").Single());
            // With file logging on, the test expects no service-2 rows of tipolog 2 in logservico;
            // the deletion messages must be in the file instead.
            Assert.Empty(Banco.Consultar("select mensagem from logservico where codigoservico = 2 and tipolog = 2"));
            string texto = File.ReadAllText(Directory.GetFiles(pasta).Single());
            Assert.Contains("tabela registroteste foram excluidos", texto);
            Assert.Contains("tabela registroteste2 foram excluidos", texto);
        }

        [Fact]
        public void VerificarAgendamentos_JanelaQuePassaDaMeiaNoiteExcluiJaAbertaOuAbrindoNaProximaHora()
        {
            // Hora final (meia-noite) anterior à inicial: a janela termina no dia seguinte.
            PrepararTabela();
            Banco.Executar("drop table if exists registroteste2; create table registroteste2 as select * from registroteste");
            // The window starts one minute ago and ends at today's midnight, so it is already open
            // when the check runs.
            Agendar(4, "registroteste", "current_date", 2, "localtimestamp - interval '1 minute'");
            // The window opens two seconds from now, after the check has started, and the test
            // still expects this table to be cleaned.
            Agendar(5, "registroteste2", "current_date", 2, "localtimestamp + interval '2 seconds'");

            new Agendamento().VerificarAgendamentos();
            AguardarFim(4);
            AguardarFim(5);

            Assert.Equal(2L, Banco.Consultar("select count(*) from registroteste").Single());
            Assert.Equal(2L, Banco.Consultar("select count(*) from registroteste2").Single());
        }

        [Fact]
        public void VerificarAgendamentos_TabelaInexistenteNaoExcluiELogaOErro()
        {
            PrepararTabela();
            // The window ends 10 seconds from now, so the schedule is due at once. The missing
            // table must stop it with a logged error and leave all 7 rows in place.
            Agendar(2, "tabelainexistente", "localtimestamp + interval '10 seconds'");

            new Agendamento().VerificarAgendamentos();
            AguardarFim(2);

            Assert.Equal(7L, Banco.Consultar("select count(*) from registroteste").Single());
            Assert.Contains("Ocorre um erro ao montar a condição para o agendamento de sequencia 2, retorno: Tabela tabelainexistente não existe.", Banco.Mensagens(2));
        }

        [Fact]
        public void fnc_delecaodinamica_registro_ExcluiNoMaximoUmLoteEDevolveOErro()
        {
            PrepararTabela();
            using (var funcao = new fnc_delecaodinamica_registroFuncao(null))
            {
                // Arguments are SQL literals: table, column, 10 days kept, batch size 3, no extra
                // condition (NULL), and true. One call removes only one batch: 3 of the 5 old
                // rows, with the count also returned as the message.
                var lote = funcao.ExecuteProc("fnc_delecaodinamica_registro", "'registroteste'", "'dtregistro'", "10", "3", "NULL", "true").Single();
                Assert.True(lote.retorno);
                Assert.Equal(3, lote.linhasafetadas);
                Assert.Equal("3", lote.mensagem);

                // The extra condition id < 0 matches no row, so nothing is deleted.
                var filtrado = funcao.ExecuteProc("fnc_delecaodinamica_registro", "'registroteste'", "'dtregistro'", "10", "3", "'id < 0'", "true").Single();
                Assert.Equal(0, filtrado.linhasafetadas);

                // An unknown column comes back as retorno false, with the column named in the
                // message, rather than as an exception.
                var erro = funcao.ExecuteProc("fnc_delecaodinamica_registro", "'registroteste'", "'campoinexistente'", "10", "3", "NULL", "true").Single();
                Assert.False(erro.retorno);
                Assert.Equal(0, erro.linhasafetadas);
                Assert.Contains("campoinexistente", erro.mensagem);
            }
            // Seven rows minus the one batch of 3 leave 4, which shows the filtered and failing
            // calls deleted nothing.
            Assert.Equal(4L, Banco.Consultar("select count(*) from registroteste").Single());
        }
    }
}
