/*
 * Maps public.empresa rows, keyed by grupo and codigo together, with grupo also serving as the
 * foreign key that Contexto links to the grupo entity.
 */
namespace Repositorio.Entidades
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("empresa", Schema = "public")]
    public partial class empresa
    {
        /// <summary>
        /// Order 0 puts grupo first in the composite key, so Find takes (grupo, codigo).
        /// </summary>
        [Column(Order = 0)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        [Key]
        public int grupo { get; set; }
        [Column(Order = 1)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        [Key]
        public int codigo { get; set; }
        public Nullable<int> ativoinativo { get; set; }
    }
}
