-- Esquema do banco PostgreSQL usado pelos serviços (uma tabela por entidade mapeada em 004).

create table grupo (
    codigo integer not null,
    nome varchar(60),
    ativoinativo integer,
    dtinc timestamp,
    dtalt timestamp,
    formatacaocodigoestruturalplanoconta varchar(22),
    gerarreduzidoplanoconta integer,
    formatacaocodigoestruturalcentrocusto varchar(22),
    gerarcodigocentrocusto integer,
    dtinativo timestamp,
    primary key (codigo)
);

create table empresa (
    grupo integer not null,
    codigo integer not null,
    ativoinativo integer,
    primary key (grupo, codigo)
);

create table filial (
    grupo integer not null,
    empresa integer not null,
    codigo integer not null,
    digitocnpj integer,
    apelido varchar(20),
    ativoinativo integer,
    cep integer,
    pais varchar(3),
    uf varchar(3),
    cidade varchar(60),
    endereco varchar(50),
    numero integer,
    complemento varchar(20),
    dtinc timestamp,
    dtalt timestamp,
    inscricaoestadual varchar(15),
    bairro varchar(60),
    cnpj varchar(20),
    contato varchar(30),
    matriz integer not null,
    inscricaomunicipal varchar(15),
    numerorntrc varchar(14),
    dtinativo timestamp,
    primary key (grupo, empresa, codigo)
);

create table unidade (
    grupo integer not null,
    empresa integer not null,
    filial integer not null,
    codigo integer not null,
    descricao varchar(60),
    ativoinativo integer,
    dtinc timestamp,
    dtalt timestamp,
    cep integer,
    pais varchar(3),
    uf varchar(3),
    cidade varchar(60),
    endereco varchar(60),
    numero integer,
    complemento varchar(20),
    bairro varchar(60),
    fone varchar(20),
    fax varchar(20),
    celular varchar(20),
    email varchar(80),
    nomecontaemail varchar(255),
    senhacontaemail varchar(255),
    servidorpop3 varchar(255),
    servidorsmtp varchar(255),
    autenticacaosmtp integer not null,
    matriz integer not null,
    latitude numeric,
    longitude numeric,
    dtinativo timestamp,
    servidorpop3porta integer,
    servidorsmtpporta integer,
    autenticacaossl integer,
    rotinaenvioemail integer not null,
    poligonoalvo varchar,
    distritoregiao varchar(3),
    tipologradouro integer,
    situacaoesocial integer,
    primary key (grupo, empresa, filial, codigo)
);

create table empresa_configuracao (
    grupo integer not null,
    empresa integer not null,
    chaveacessowebservicedocumentoeletronico varchar,
    primary key (grupo, empresa)
);

create table documentoeletronicoeventoregistrado (
    sequencia bigint not null,
    grupodocumento integer not null,
    empresadocumento integer not null,
    filialdocumento integer not null,
    situacaoeventoespecifico integer not null,
    tipoinclusao integer not null,
    numerolote varchar,
    numerosequenciadocumento integer not null,
    primary key (sequencia)
);

create table manifestacaodestinatario (
    sequencia bigint not null,
    tipodocumento integer not null,
    chaveacesso varchar,
    tiporegistro varchar(4),
    serie varchar(3),
    numero varchar,
    grupo integer not null,
    empresa integer not null,
    filial integer not null,
    unidade integer not null,
    nsu varchar,
    cnpjcpfcodigoemissor varchar(20),
    razaosocialemissor varchar(60),
    inscricaoestadualemissor varchar(15),
    dtemissao timestamp,
    operacao integer not null,
    valor numeric,
    digestvaluesefaz varchar(28),
    dtautorizacao timestamp,
    situacao integer not null,
    situacaoconfirmacaodestinatario integer,
    dtevento timestamp,
    codigoevento integer,
    sequencialevento integer,
    descricaoevento varchar(60),
    correcaoconsiderar varchar,
    cnpjcpfcodigodocumentovinculado varchar(20),
    dtemissaodocumentovinculado timestamp,
    seriedocumentovinculado integer,
    numerodocumentovinculado integer,
    dtinc timestamp,
    dtalt timestamp,
    codigousuario integer,
    usuariomark integer,
    ambienteemissao integer,
    tipodocumentoorigem integer,
    tipoinclusao integer not null,
    primary key (sequencia)
);

create table xmldocumentoeletronico (
    grupo integer not null,
    empresa integer not null,
    filial integer not null,
    sequencia bigint not null,
    dtinc timestamp,
    dtalt timestamp,
    tipodocumento integer,
    cnpjcpfcodigoemissor varchar(20),
    versaolayout varchar(7),
    chaveacesso varchar,
    conteudoxml varchar,
    usuariomark integer,
    dtcancelamento timestamp,
    numeroprotocolocancelamento bigint,
    motivocancelamento varchar(250),
    tipoinclusao integer not null,
    operacao smallint not null,
    cnpjcpfcodigodestinatario varchar(20),
    razaosocialdestinatario varchar(60),
    ufdestinatario varchar(3),
    ufentrega varchar(3),
    veiculo varchar(7),
    cfop integer,
    serie varchar,
    dataemissao timestamp,
    numerodocumento integer,
    pesobruto numeric,
    pesoliquido numeric,
    nossaordem varchar,
    remessa varchar,
    ot varchar,
    primary key (grupo, empresa, filial, sequencia)
);

create table averbacaoseguro (
    grupo integer not null,
    empresa integer not null,
    sequencia bigint not null,
    dtinc timestamp,
    filialaverbacao integer not null,
    unidadeaverbacao integer not null,
    administradorapef integer,
    ambienteemissao integer not null,
    evento integer not null,
    situacao integer not null,
    filialmanifesto integer,
    unidademanifesto integer,
    diferenciadornumeromanifesto integer,
    seriemanifesto integer,
    numeromanifesto integer,
    tipodocumento integer,
    filialdocumento integer,
    unidadedocumento integer,
    diferenciadornumerodocumento integer,
    seriedocumento integer,
    dtemissaodocumento timestamp,
    cnpjcpfcodigoemissordocumento varchar(20),
    numerodocumento integer,
    xmlenvio varchar,
    xmlretorno varchar,
    dtaverbacao timestamp,
    numeroprotocolo varchar,
    usuarioemissor integer,
    erroretorno varchar,
    primary key (grupo, empresa, sequencia)
);

create table manifesto_composicao (
    grupo integer not null,
    empresa integer not null,
    filial integer not null,
    unidade integer not null,
    diferenciadornumero integer not null,
    serie integer not null,
    numero integer not null,
    sequencia integer not null,
    dtinc timestamp,
    dtalt timestamp,
    tipodocumento integer,
    filialdocumento integer,
    unidadedocumento integer,
    diferenciadornumerodocumento integer,
    seriedocumento integer,
    numerodocumento integer,
    pagarpremioentrega integer,
    cnpjcpfcodigoemissordocumento varchar(20),
    dtemissaodocumento timestamp,
    peso numeric,
    valormercadoria numeric,
    valorfretecif numeric,
    valorfretefob numeric,
    valortotalfrete numeric,
    quantidade numeric,
    pesobruto numeric,
    pesocubado numeric,
    m3 numeric,
    valorsegurorcfdc numeric,
    valorsegurorctrc numeric,
    valorsegurorctrcvi numeric,
    valortotalseguro numeric,
    valortaxapedagio numeric,
    valoricms numeric,
    pesoliquido numeric,
    utilizarpesobruto integer not null,
    pesorealcalculado numeric,
    dttemp timestamp,
    valorsegurorctac numeric,
    sequenciaentrega integer,
    usuariogerenciamentorisco integer,
    enviadogerenciadorarisco integer not null,
    codigoprojetoapisul integer,
    descricaomercadoriaapisul varchar,
    remanifesto integer,
    usuarioliberacaoremanifesto integer,
    primary key (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, sequencia)
);

create table agendamentodelecaoregistro (
    sequencia integer not null,
    nometabela varchar,
    campodatafiltro varchar,
    qtddiapermanece integer not null,
    qtddelecaoregistro integer not null,
    hrexecucaoinicial timestamp not null,
    hrexecucaofinal timestamp not null,
    ativoinativo integer not null,
    dtinativo timestamp,
    dtinc timestamp,
    dtalt timestamp,
    executardomingo integer not null,
    executarsegunda integer not null,
    executarterca integer not null,
    executarquarta integer not null,
    executarquinta integer not null,
    executarsexta integer not null,
    executarsabado integer not null,
    primary key (sequencia)
);

create table gerenciamentoservico (
    codigoservico integer not null,
    nome varchar,
    descricao varchar,
    primary key (codigoservico)
);

create table gerenciamentoservico_parametro (
    codigoservico integer not null,
    nomeparametro varchar not null,
    formatoparametro integer not null,
    valorparametro varchar,
    primary key (codigoservico, nomeparametro)
);

create table logservico (
    sequencia bigint not null,
    codigoservico integer not null,
    datahora timestamp not null,
    tipolog integer not null,
    rotina varchar,
    mensagem varchar,
    contexto varchar,
    tipodocumento integer,
    grupo integer,
    empresa integer,
    filial integer,
    unidade integer,
    diferenciadornumero integer,
    serie integer,
    numerosequencia integer,
    cnpjcpfcodigoemissor varchar(20),
    dtemissao timestamp,
    primary key (sequencia)
);

-- Sequence lida por logservicoRepositorio.Sequence("logservico").
create sequence logservico_seq;

-- Valida o agendamento: falso com mensagem quando o agendamento, a tabela ou o campo de data não existem.
create or replace function fnc_agendamentodelecaoregistro_montarcondicao(psequencia integer)
returns table (retorno boolean, condicao varchar, mensagem varchar) as $$
declare
    vagendamento agendamentodelecaoregistro%rowtype;
begin
    select * into vagendamento from agendamentodelecaoregistro a where a.sequencia = psequencia;
    if not found then
        return query select false, null::varchar, format('Agendamento %s não encontrado', psequencia)::varchar;
    elsif to_regclass(format('public.%I', vagendamento.nometabela)) is null then
        return query select false, null::varchar, format('Tabela %s não existe', vagendamento.nometabela)::varchar;
    elsif not exists (select 1 from information_schema.columns c
                      where c.table_schema = 'public' and c.table_name = vagendamento.nometabela
                        and c.column_name = vagendamento.campodatafiltro) then
        return query select false, null::varchar, format('Campo %s não existe na tabela %s', vagendamento.campodatafiltro, vagendamento.nometabela)::varchar;
    else
        return query select true, null::varchar, 'Condição montada'::varchar;
    end if;
end
$$ language plpgsql;

-- Exclui no máximo pqtdregistro linhas de ptabela com pcampodata anterior a pqtddiapermanece dias
-- (e que atendam pcondicao, quando informada); devolve a quantidade excluída.
create or replace function fnc_delecaodinamica_registro(ptabela varchar, pcampodata varchar, pqtddiapermanece integer,
                                                        pqtdregistro integer, pcondicao varchar, pconfirmar boolean)
returns table (retorno boolean, mensagem varchar, linhasafetadas integer) as $$
declare
    vlinhas integer;
begin
    execute format('delete from %I where ctid in (select ctid from %I where %I < $1%s limit $2)',
                   ptabela, ptabela, pcampodata,
                   case when pcondicao is null then '' else ' and (' || pcondicao || ')' end)
        using localtimestamp - make_interval(days => pqtddiapermanece), pqtdregistro;
    get diagnostics vlinhas = row_count;
    return query select true, vlinhas::varchar, vlinhas;
exception when others then
    return query select false, sqlerrm::varchar, 0;
end
$$ language plpgsql;
