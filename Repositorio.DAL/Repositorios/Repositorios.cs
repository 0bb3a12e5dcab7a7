/*
 * Concrete repositories, one per mapped entity, each only binding RepositorioBase to its type.
 * Most take a log delegate and always use the ConnDB connection. The gerenciamentoservico and
 * gerenciamentoservico_parametro repositories instead take an optional connection string and never
 * log. logservicoRepositorio takes neither.
 */
using System;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class grupoRepositorio : RepositorioBase<grupo>
    {
        /// <summary>
        /// The null connection makes Contexto read ConnDB. pLog may be null, and then this
        /// repository logs no SQL.
        /// </summary>
        public grupoRepositorio(Action<string> pLog) : base(null, pLog) { }
    }

    public class empresaRepositorio : RepositorioBase<empresa>
    {
        public empresaRepositorio(Action<string> pLog) : base(null, pLog) { }
    }

    public class filialRepositorio : RepositorioBase<filial>
    {
        public filialRepositorio(Action<string> pLog) : base(null, pLog) { }
    }

    public class unidadeRepositorio : RepositorioBase<unidade>
    {
        public unidadeRepositorio(Action<string> pLog) : base(null, pLog) { }
    }

    public class empresa_configuracaoRepositorio : RepositorioBase<empresa_configuracao>
    {
        public empresa_configuracaoRepositorio(Action<string> pLog) : base(null, pLog) { }
    }

    public class documentoeletronicoeventoregistradoRepositorio : RepositorioBase<documentoeletronicoeventoregistrado>
    {
        public documentoeletronicoeventoregistradoRepositorio(Action<string> pLog) : base(null, pLog) { }
    }

    public class manifestacaodestinatarioRepositorio : RepositorioBase<manifestacaodestinatario>
    {
        public manifestacaodestinatarioRepositorio(Action<string> pLog) : base(null, pLog) { }
    }

    public class xmldocumentoeletronicoRepositorio : RepositorioBase<xmldocumentoeletronico>
    {
        public xmldocumentoeletronicoRepositorio(Action<string> pLog) : base(null, pLog) { }
    }

    public class averbacaoseguroRepositorio : RepositorioBase<averbacaoseguro>
    {
        public averbacaoseguroRepositorio(Action<string> pLog) : base(null, pLog) { }
    }

    public class manifesto_composicaoRepositorio : RepositorioBase<manifesto_composicao>
    {
        public manifesto_composicaoRepositorio(Action<string> pLog) : base(null, pLog) { }
    }

    public class agendamentodelecaoregistroRepositorio : RepositorioBase<agendamentodelecaoregistro>
    {
        public agendamentodelecaoregistroRepositorio(Action<string> pLog) : base(null, pLog) { }
    }

    public class gerenciamentoservicoRepositorio : RepositorioBase<gerenciamentoservico>
    {
        /// <summary>
        /// The parameterless form uses ConnDB. The string form lets a caller target a database
        /// other than the configured one, and neither form logs SQL.
        /// </summary>
        public gerenciamentoservicoRepositorio() : base(null, null) { }
        public gerenciamentoservicoRepositorio(string pConexao) : base(pConexao, null) { }
    }

    public class gerenciamentoservico_parametroRepositorio : RepositorioBase<gerenciamentoservico_parametro>
    {
        public gerenciamentoservico_parametroRepositorio() : base(null, null) { }
        public gerenciamentoservico_parametroRepositorio(string pConexao) : base(pConexao, null) { }
    }

    public class logservicoRepositorio : RepositorioBase<logservico>
    {
        /// <summary>
        /// Only one form, so this repository always uses ConnDB and never logs the SQL of its own
        /// commands.
        /// </summary>
        public logservicoRepositorio() : base(null, null) { }
    }
}
