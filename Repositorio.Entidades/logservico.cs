/*
 * Maps one entry of public.logservico: a rotina and mensagem stamped with a service code, a time
 * and a log type. Optional fields name the document and the grupo, empresa, filial and unidade the
 * entry concerns.
 */
namespace Repositorio.Entidades
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("logservico", Schema = "public")]
    public partial class logservico
    {
        /// <summary>
        /// The database does not generate this key, so each new entry needs a sequencia chosen
        /// before saving. Two entries with the same number collide on the key.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public long sequencia { get; set; }
        [Required(ErrorMessage="O campo codigoservico não foi definido.")]
        public int codigoservico { get; set; }
        [Required(ErrorMessage="O campo datahora não foi definido.")]
        public System.DateTime datahora { get; set; }
        [Required(ErrorMessage="O campo tipolog não foi definido.")]
        public int tipolog { get; set; }
        public string rotina { get; set; }
        public string mensagem { get; set; }
        public string contexto { get; set; }
        public Nullable<int> tipodocumento { get; set; }
        /// <summary>
        /// These are plain nullable ints with no navigation or foreign key declared, so nothing
        /// here checks that they name an existing row.
        /// </summary>
        public Nullable<int> grupo { get; set; }
        public Nullable<int> empresa { get; set; }
        public Nullable<int> filial { get; set; }
        public Nullable<int> unidade { get; set; }
        public Nullable<int> diferenciadornumero { get; set; }
        public Nullable<int> serie { get; set; }
        public Nullable<int> numerosequencia { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string cnpjcpfcodigoemissor { get; set; }
        public Nullable<System.DateTime> dtemissao { get; set; }
    }
}
