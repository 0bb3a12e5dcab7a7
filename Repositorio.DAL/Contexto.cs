/*
 * Builds the EF Core model and connection for the PostgreSQL database that the repositories and
 * function wrappers use. The constructor picks a connection string. OnConfiguring hands that
 * string to Npgsql and, when a log delegate was given, registers an interceptor that passes each
 * command's SQL text to the delegate before the command runs. OnModelCreating declares the keys of
 * the listed entity types from their attributes, the link from grupo to its empresas, and two
 * keyless function result types.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Configuration;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Repositorio.Entidades;

namespace Repositorio.DAL
{
    /// <summary>
    /// Contexto do EF Core sobre o PostgreSQL. Sem string de conexão, usa a conexão "ConnDB" do
    /// arquivo de configuração do programa; com log, entrega a ele o SQL de cada comando.
    /// </summary>
    public class Contexto : DbContext
    {
        #region Atributos

        /// <summary>
        /// Fixed at construction and read in OnConfiguring, which EF Core calls when the context is
        /// first used.
        /// </summary>
        private readonly string cConexao;
        /// <summary>
        /// When null, OnConfiguring adds no interceptor and no SQL is logged.
        /// </summary>
        private readonly Action<string> log;

        /// <summary>
        /// Keys for these types are built by reflection in OnModelCreating. A type with several
        /// [Key] properties that is missing from this array is left to EF Core's own conventions.
        /// </summary>
        private static readonly Type[] tabelas = new Type[]
        {
            typeof(grupo), typeof(empresa), typeof(filial), typeof(unidade), typeof(empresa_configuracao),
            typeof(documentoeletronicoeventoregistrado), typeof(manifestacaodestinatario), typeof(xmldocumentoeletronico),
            typeof(averbacaoseguro), typeof(manifesto_composicao), typeof(agendamentodelecaoregistro),
            typeof(gerenciamentoservico), typeof(gerenciamentoservico_parametro), typeof(logservico)
        };

        #endregion

        #region Construtores

        public Contexto(string pConexao, Action<string> pLog)
        {
            // A null pConexao falls back to the ConnDB entry of the running program's
            // configuration. If that entry is absent, the indexer gives null and reading
            // ConnectionString throws.
            cConexao = pConexao ?? ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString;
            log = pLog;
        }

        #endregion

        #region Métodos

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseNpgsql(cConexao);
            if (log != null)
            {
                optionsBuilder.AddInterceptors(new InterceptadorComando(log));
            }
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // O EF Core não monta chaves compostas a partir de [Key] + [Column(Order)].
            foreach (Type tabela in tabelas)
            {
                // Key properties are sorted by Column Order, with a missing [Column] counting as
                // 0. For empresa this gives grupo (Order 0) then codigo (Order 1), so Find on its
                // repository expects the values in that order.
                modelBuilder.Entity(tabela).HasKey(tabela.GetProperties()
                    .Where(p => p.IsDefined(typeof(KeyAttribute), false))
                    .OrderBy(p => p.GetCustomAttribute<ColumnAttribute>() == null ? 0 : p.GetCustomAttribute<ColumnAttribute>().Order)
                    .Select(p => p.Name).ToArray());
            }
            // empresa.grupo is the foreign key to grupo, and WithOne() without an argument leaves
            // empresa with no navigation back.
            modelBuilder.Entity<grupo>().HasMany(g => g.empresas).WithOne().HasForeignKey(e => e.grupo);
            // These are the row shapes that Funcao<T> reads through FromSqlRaw. Having no key,
            // they can be queried but are not tracked for updates.
            modelBuilder.Entity<fnc_agendamentodelecaoregistro_montarcondicao>().HasNoKey();
            modelBuilder.Entity<fnc_delecaodinamica_registro>().HasNoKey();
        }

        #endregion

        #region Interceptador

        /// <summary>
        /// Each override only observes: it logs the SQL and returns the result it received
        /// unchanged, so EF Core goes on to execute the command as usual.
        /// </summary>
        private class InterceptadorComando : DbCommandInterceptor
        {
            private readonly Action<string> log;

            public InterceptadorComando(Action<string> pLog)
            {
                log = pLog;
            }

            /// <summary>
            /// Queries go through this override, including the raw selects that Funcao&lt;T&gt;
            /// issues.
            /// </summary>
            public override InterceptionResult<DbDataReader> ReaderExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result)
            {
                log(command.CommandText);
                return result;
            }

            public override InterceptionResult<int> NonQueryExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<int> result)
            {
                log(command.CommandText);
                return result;
            }

            public override InterceptionResult<object> ScalarExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<object> result)
            {
                log(command.CommandText);
                return result;
            }
        }

        #endregion
    }
}
