/*
 * Generic data access over one entity type, with each instance owning one Contexto that it
 * disposes. Get and GetAll return deferred queries bound to that context, so they must be
 * enumerated before Dispose. Adicionar and Atualizar only mark entities in the change tracker, and
 * nothing reaches the database until SaveAll. Sequence reads a PostgreSQL sequence on the
 * context's own connection, outside the change tracker.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Repositorio.DAL.Repositorios
{
    /// <summary>
    /// Repositório genérico de uma entidade; cada repositório concreto abre o seu próprio contexto.
    /// </summary>
    public class RepositorioBase<T> : IDisposable where T : class
    {
        #region Atributos

        protected readonly Contexto contexto;

        #endregion

        #region Construtores

        /// <summary>
        /// A null pConexao makes Contexto use the ConnDB configuration entry; a null pLog turns SQL
        /// logging off.
        /// </summary>
        public RepositorioBase(string pConexao, Action<string> pLog)
        {
            contexto = new Contexto(pConexao, pLog);
        }

        #endregion

        #region Métodos

        public IQueryable<T> Get(Expression<Func<T, bool>> predicate)
        {
            return contexto.Set<T>().Where(predicate);
        }

        public IQueryable<T> GetAll()
        {
            return contexto.Set<T>();
        }

        /// <summary>
        /// Busca pela chave primária, convertendo cada valor para o tipo exato da sua coluna.
        /// </summary>
        public T Find(params object[] chaves)
        {
            // Key properties come from the model in the order OnModelCreating set from Column
            // Order, so the values must be passed in that order.
            var propriedades = contexto.Model.FindEntityType(typeof(T)).FindPrimaryKey().Properties;
            // Convert.ChangeType lets a caller pass, for example, a long 5 for an int key. A value
            // that cannot convert throws, as does passing more values than there are key
            // properties. Find gives null when no row matches.
            return contexto.Set<T>().Find(chaves.Select((valor, i) => Convert.ChangeType(valor, propriedades[i].ClrType)).ToArray());
        }

        public void Adicionar(T entidade)
        {
            contexto.Set<T>().Add(entidade);
        }

        public void Atualizar(T entidade)
        {
            // Marks every column as modified, so SaveAll writes all of them. An entity the context
            // was not yet tracking gets attached here.
            contexto.Entry(entidade).State = EntityState.Modified;
        }

        public void SaveAll()
        {
            contexto.SaveChanges();
        }

        /// <summary>
        /// Próximo valor da sequence da tabela (nome da tabela + "_seq").
        /// </summary>
        public long Sequence(string nome)
        {
            DbConnection conexao = contexto.Database.GetDbConnection();
            // Paired with CloseConnection in the finally block, so the connection is released even
            // when the command fails.
            contexto.Database.OpenConnection();
            try
            {
                using (DbCommand comando = conexao.CreateCommand())
                {
                    comando.CommandText = "select nextval(cast(@nome as regclass))";
                    DbParameter parametro = comando.CreateParameter();
                    parametro.ParameterName = "nome";
                    // The name goes as a parameter and is cast to regclass in SQL. For example,
                    // Sequence("logservico") returns nextval of logservico_seq. A name with no
                    // such sequence makes the cast raise a database error.
                    parametro.Value = nome + "_seq";
                    comando.Parameters.Add(parametro);
                    return Convert.ToInt64(comando.ExecuteScalar());
                }
            }
            finally
            {
                contexto.Database.CloseConnection();
            }
        }

        public void Dispose()
        {
            contexto.Dispose();
        }

        #endregion
    }
}
