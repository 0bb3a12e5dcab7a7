/*
 * Maps per-company settings in public.empresa_configuracao, with one row per grupo and empresa
 * pair.
 */
namespace Repositorio.Entidades
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("empresa_configuracao", Schema = "public")]
    public partial class empresa_configuracao
    {
        /// <summary>
        /// Find takes (grupo, empresa) in the order set by Column Order. The database generates
        /// neither value, so both must be set before insert.
        /// </summary>
        [Column(Order = 0)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        [Key]
        public int grupo { get; set; }
        [Column(Order = 1)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        [Key]
        public int empresa { get; set; }
        public string chaveacessowebservicedocumentoeletronico { get; set; }
    }
}
