/*
 * Maps named parameters of a service, one row per codigoservico and nomeparametro, with the value
 * kept as text next to a format code.
 */
namespace Repositorio.Entidades
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("gerenciamentoservico_parametro", Schema = "public")]
    public partial class gerenciamentoservico_parametro
    {
        [Key]
        [Column(Order = 0)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int codigoservico { get; set; }
        /// <summary>
        /// Because the name is part of the key, each service holds at most one row per parameter
        /// name, and Find takes (codigoservico, nomeparametro).
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public string nomeparametro { get; set; }
        public int formatoparametro { get; set; }
        public string valorparametro { get; set; }
    }
}
