/*
 * Runs PostgreSQL set-returning functions through EF Core and maps their rows to keyless result
 * types. Each Funcao<T> opens its own Contexto on the ConnDB connection and must be disposed to
 * release it. The two subclasses only fix T to the two function result types that Contexto
 * declares keyless.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    /// <summary>
    /// Executa uma função do banco que devolve linhas do tipo T.
    /// </summary>
    public class Funcao<T> : IDisposable where T : class
    {
        #region Atributos

        private readonly Contexto contexto;

        #endregion

        #region Construtores

        public Funcao(Action<string> pLog)
        {
            contexto = new Contexto(null, pLog);
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Executa "select * from funcao(argumentos)"; os argumentos chegam já escritos em SQL.
        /// </summary>
        public List<T> ExecuteProc(string nomeFuncao, params string[] argumentos)
        {
            // Arguments are joined verbatim, so callers pass SQL literals already quoted. For
            // example, ExecuteProc("f", "'tab'", "10") runs select * from f('tab', 10). T must be
            // a keyless type in Contexto's model.
            return contexto.Set<T>().FromSqlRaw("select * from " + nomeFuncao + "(" + string.Join(", ", argumentos) + ")").ToList();
        }

        public void Dispose()
        {
            contexto.Dispose();
        }

        #endregion
    }

    public class fnc_agendamentodelecaoregistro_montarcondicaoFuncao : Funcao<fnc_agendamentodelecaoregistro_montarcondicao>
    {
        public fnc_agendamentodelecaoregistro_montarcondicaoFuncao(Action<string> pLog) : base(pLog) { }
    }

    public class fnc_delecaodinamica_registroFuncao : Funcao<fnc_delecaodinamica_registro>
    {
        public fnc_delecaodinamica_registroFuncao(Action<string> pLog) : base(pLog) { }
    }
}
