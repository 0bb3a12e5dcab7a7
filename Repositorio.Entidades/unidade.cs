/*
 * Maps one row of public.unidade, keyed by grupo, empresa, filial and codigo. Each row holds
 * address, phone and contact data, email account and server settings, and coordinates. The caller
 * must supply all four key parts, because the database generates none of them. DataAnnotations
 * validation checks string lengths, and the three Required ints always pass it because an unset
 * int is 0.
 */
namespace Repositorio.Entidades
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("unidade", Schema = "public")]
    public partial class unidade
    {
        /// <summary>
        /// Order 0 to 3 set the key as grupo, empresa, filial, codigo, and key lookups such as Find
        /// take the values in that order. Two unidade rows may share a codigo if any earlier part
        /// differs.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int grupo { get; set; }
        [Key]
        [Column(Order = 1)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int empresa { get; set; }
        /// <summary>
        /// filial is a plain int with no navigation property or foreign key declared, so nothing
        /// here ties it to a filial row.
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int filial { get; set; }
        [Key]
        [Column(Order = 3)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int codigo { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string descricao { get; set; }
        public Nullable<int> ativoinativo { get; set; }
        public Nullable<System.DateTime> dtinc { get; set; }
        public Nullable<System.DateTime> dtalt { get; set; }
        public Nullable<int> cep { get; set; }
        [StringLength(3, ErrorMessage = "O tamanho máximo são 3 caracteres.")]
        public string pais { get; set; }
        [StringLength(3, ErrorMessage = "O tamanho máximo são 3 caracteres.")]
        public string uf { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string cidade { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string endereco { get; set; }
        public Nullable<int> numero { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string complemento { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string bairro { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string fone { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string fax { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string celular { get; set; }
        [StringLength(80, ErrorMessage = "O tamanho máximo são 80 caracteres.")]
        public string email { get; set; }
        [StringLength(255, ErrorMessage = "O tamanho máximo são 255 caracteres.")]
        public string nomecontaemail { get; set; }
        [StringLength(255, ErrorMessage = "O tamanho máximo são 255 caracteres.")]
        public string senhacontaemail { get; set; }
        /// <summary>
        /// Server names are held as text and their ports as separate nullable ints below, so a
        /// server can be set with no port.
        /// </summary>
        [StringLength(255, ErrorMessage = "O tamanho máximo são 255 caracteres.")]
        public string servidorpop3 { get; set; }
        [StringLength(255, ErrorMessage = "O tamanho máximo são 255 caracteres.")]
        public string servidorsmtp { get; set; }
        [Required(ErrorMessage="O campo autenticacaosmtp não foi definido.")]
        public int autenticacaosmtp { get; set; }
        [Required(ErrorMessage="O campo matriz não foi definido.")]
        public int matriz { get; set; }
        /// <summary>
        /// These are nullable decimals with no range or precision attribute, so these annotations
        /// accept null or any decimal value.
        /// </summary>
        public Nullable<decimal> latitude { get; set; }
        public Nullable<decimal> longitude { get; set; }
        public Nullable<System.DateTime> dtinativo { get; set; }
        public Nullable<int> servidorpop3porta { get; set; }
        public Nullable<int> servidorsmtpporta { get; set; }
        public Nullable<int> autenticacaossl { get; set; }
        [Required(ErrorMessage="O campo rotinaenvioemail não foi definido.")]
        public int rotinaenvioemail { get; set; }
        /// <summary>
        /// Unlike most text here, poligonoalvo has no StringLength, so any length passes these
        /// annotations.
        /// </summary>
        public string poligonoalvo { get; set; }
        [StringLength(3, ErrorMessage = "O tamanho máximo são 3 caracteres.")]
        public string distritoregiao { get; set; }
        public Nullable<int> tipologradouro { get; set; }
        public Nullable<int> situacaoesocial { get; set; }
    }
}
