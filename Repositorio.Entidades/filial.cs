/*
 * Maps one row of the public.filial table for Entity Framework, identified by grupo, empresa and
 * codigo together. The database generates none of the three key parts, so each row must be given
 * all three before it is saved. DataAnnotations validation checks the StringLength limits, and a
 * value that is too long fails with the Portuguese message given.
 */
namespace Repositorio.Entidades
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("filial", Schema = "public")]
    public partial class filial
    {
        /// <summary>
        /// Order 0 makes grupo the first part of the composite key, and Order 1 and 2 follow for
        /// empresa and codigo. This order must match wherever the key is given by position, such as
        /// in Find.
        /// </summary>
        [Column(Order = 0)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        [Key]
        public int grupo { get; set; }
        [Column(Order = 1)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        [Key]
        public int empresa { get; set; }
        [Column(Order = 2)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        [Key]
        public int codigo { get; set; }
        public Nullable<int> digitocnpj { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string apelido { get; set; }
        public Nullable<int> ativoinativo { get; set; }
        public Nullable<int> cep { get; set; }
        [StringLength(3, ErrorMessage = "O tamanho máximo são 3 caracteres.")]
        public string pais { get; set; }
        [StringLength(3, ErrorMessage = "O tamanho máximo são 3 caracteres.")]
        public string uf { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string cidade { get; set; }
        [StringLength(50, ErrorMessage = "O tamanho máximo são 50 caracteres.")]
        public string endereco { get; set; }
        public Nullable<int> numero { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string complemento { get; set; }
        public Nullable<System.DateTime> dtinc { get; set; }
        public Nullable<System.DateTime> dtalt { get; set; }
        [StringLength(15, ErrorMessage = "O tamanho máximo são 15 caracteres.")]
        public string inscricaoestadual { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string bairro { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string cnpj { get; set; }
        [StringLength(30, ErrorMessage = "O tamanho máximo são 30 caracteres.")]
        public string contato { get; set; }
        /// <summary>
        /// Required can't fail on this non-nullable int, because an unset matriz is 0 and still
        /// counts as a value.
        /// </summary>
        [Required(ErrorMessage="O campo matriz não foi definido.")]
        public int matriz { get; set; }
        [StringLength(15, ErrorMessage = "O tamanho máximo são 15 caracteres.")]
        public string inscricaomunicipal { get; set; }
        [StringLength(14, ErrorMessage = "O tamanho máximo são 14 caracteres.")]
        public string numerorntrc { get; set; }
        public Nullable<System.DateTime> dtinativo { get; set; }
    }
}
