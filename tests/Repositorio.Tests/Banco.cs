using System;
using System.Collections.Generic;
using System.Configuration;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Repositorio.Tests
{
    /// <summary>
    /// Acesso direto ao banco de teste para preparar dados e conferir resultados.
    /// </summary>
    public static class Banco
    {
        public static string Conexao
        {
            get { return ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString; }
        }

        public static List<object> Consultar(string sql, params object[] valores)
        {
            var linhas = new List<object>();
            using (var conexao = new NpgsqlConnection(Conexao))
            using (var comando = new NpgsqlCommand(sql, conexao))
            {
                for (int i = 0; i < valores.Length; i++) comando.Parameters.AddWithValue("p" + i, valores[i] ?? DBNull.Value);
                conexao.Open();
                using (var leitor = comando.ExecuteReader())
                    while (leitor.Read()) linhas.Add(leitor.GetValue(0));
            }
            return linhas;
        }

        public static void Executar(string sql, params object[] valores)
        {
            Consultar(sql, valores);
        }

        /// <summary>Grava o parâmetro do serviço, criando o serviço quando não existe.</summary>
        public static void Parametro(int servico, string nome, string valor)
        {
            Executar("insert into gerenciamentoservico values (@p0, 'Servico' || @p0, '') on conflict do nothing", servico);
            Executar("insert into gerenciamentoservico_parametro values (@p0, @p1, 1, @p2) on conflict (codigoservico, nomeparametro) do update set valorparametro = @p2", servico, nome, valor);
        }

        public static void Logs(int servico, bool ligado)
        {
            foreach (string nome in new[] { "logDebug", "logError", "logWarning" }) Parametro(servico, nome, ligado ? "true" : "false");
        }

        public static List<string> Mensagens(int servico)
        {
            return Consultar("select mensagem from logservico where codigoservico = @p0 order by sequencia", servico).ConvertAll(m => (string)m);
        }
    }
}
