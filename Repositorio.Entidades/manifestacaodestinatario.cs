/*
 * Maps one row of public.manifestacaodestinatario: a document identified by chaveacesso, with its
 * issuer, amounts and dates, its grupo, empresa, filial and unidade, and its event fields. The
 * caller supplies the single key sequencia. Ten other fields are Required, and DataAnnotations
 * validation checks them before saving.
 */
namespace Repositorio.Entidades
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("manifestacaodestinatario", Schema = "public")]
    public partial class manifestacaodestinatario
    {
        /// <summary>
        /// None turns off the identity convention that a single long key would otherwise get, so
        /// sequencia must be set before each insert.
        /// </summary>
        [Column(Order = 0)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        [Key]
        public long sequencia { get; set; }
        [Required(ErrorMessage="O campo tipodocumento não foi definido.")]
        public int tipodocumento { get; set; }
        /// <summary>
        /// By default, Required on a string rejects both null and an empty string. Unlike most text
        /// here, chaveacesso has no length limit.
        /// </summary>
        [Required(ErrorMessage="O campo chaveacesso não foi definido.")]
        public string chaveacesso { get; set; }
        /// <summary>
        /// Both attributes apply, so tiporegistro must be present and at most 4 characters long; a
        /// 5-character value, for example, fails the length check.
        /// </summary>
        [StringLength(4, ErrorMessage = "O tamanho máximo são 4 caracteres.")]
        [Required(ErrorMessage="O campo tiporegistro não foi definido.")]
        public string tiporegistro { get; set; }
        [StringLength(3, ErrorMessage = "O tamanho máximo são 3 caracteres.")]
        public string serie { get; set; }
        /// <summary>
        /// Kept as unbounded text here, while numerodocumentovinculado below is a nullable int.
        /// </summary>
        public string numero { get; set; }
        [Required(ErrorMessage="O campo grupo não foi definido.")]
        public int grupo { get; set; }
        [Required(ErrorMessage="O campo empresa não foi definido.")]
        public int empresa { get; set; }
        [Required(ErrorMessage="O campo filial não foi definido.")]
        public int filial { get; set; }
        [Required(ErrorMessage="O campo unidade não foi definido.")]
        public int unidade { get; set; }
        public string nsu { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string cnpjcpfcodigoemissor { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string razaosocialemissor { get; set; }
        [StringLength(15, ErrorMessage = "O tamanho máximo são 15 caracteres.")]
        public string inscricaoestadualemissor { get; set; }
        public Nullable<System.DateTime> dtemissao { get; set; }
        /// <summary>
        /// As with the other Required ints, the default 0 meets the check, so an unset operacao is
        /// saved as 0.
        /// </summary>
        [Required(ErrorMessage="O campo operacao não foi definido.")]
        public int operacao { get; set; }
        public Nullable<decimal> valor { get; set; }
        [StringLength(28, ErrorMessage = "O tamanho máximo são 28 caracteres.")]
        public string digestvaluesefaz { get; set; }
        public Nullable<System.DateTime> dtautorizacao { get; set; }
        [Required(ErrorMessage="O campo situacao não foi definido.")]
        public int situacao { get; set; }
        public Nullable<int> situacaoconfirmacaodestinatario { get; set; }
        public Nullable<System.DateTime> dtevento { get; set; }
        public Nullable<int> codigoevento { get; set; }
        public Nullable<int> sequencialevento { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string descricaoevento { get; set; }
        /// <summary>
        /// With no StringLength, correcaoconsiderar accepts text of any length as far as these
        /// annotations go.
        /// </summary>
        public string correcaoconsiderar { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string cnpjcpfcodigodocumentovinculado { get; set; }
        public Nullable<System.DateTime> dtemissaodocumentovinculado { get; set; }
        public Nullable<int> seriedocumentovinculado { get; set; }
        public Nullable<int> numerodocumentovinculado { get; set; }
        public Nullable<System.DateTime> dtinc { get; set; }
        public Nullable<System.DateTime> dtalt { get; set; }
        public Nullable<int> codigousuario { get; set; }
        public Nullable<int> usuariomark { get; set; }
        public Nullable<int> ambienteemissao { get; set; }
        public Nullable<int> tipodocumentoorigem { get; set; }
        [Required(ErrorMessage="O campo tipoinclusao não foi definido.")]
        public int tipoinclusao { get; set; }
    }
}
