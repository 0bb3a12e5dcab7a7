/*
 * Maps a row of public.grupo, keyed by a codigo that the caller must supply, together with the
 * empresa rows reached through its empresas collection.
 */
namespace Repositorio.Entidades
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("grupo", Schema = "public")]
    public partial class grupo
    {
        /// <summary>
        /// Here a single key carries None, so codigo is not an identity column and each new grupo
        /// must be given its own number.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int codigo { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string nome { get; set; }
        public Nullable<int> ativoinativo { get; set; }
        public Nullable<System.DateTime> dtinc { get; set; }
        public Nullable<System.DateTime> dtalt { get; set; }
        [StringLength(22, ErrorMessage = "O tamanho máximo são 22 caracteres.")]
        public string formatacaocodigoestruturalplanoconta { get; set; }
        public Nullable<int> gerarreduzidoplanoconta { get; set; }
        [StringLength(22, ErrorMessage = "O tamanho máximo são 22 caracteres.")]
        public string formatacaocodigoestruturalcentrocusto { get; set; }
        public Nullable<int> gerarcodigocentrocusto { get; set; }
        public Nullable<System.DateTime> dtinativo { get; set; }
    
        public virtual ICollection<empresa> empresas { get; set; }
    
        public grupo()
        {
            // Starting with an empty set lets code add empresa items to a new grupo at once, with
            // no null check. The HashSet also ignores a second add of the same instance, and
            // virtual lets Entity Framework override the collection in a proxy.
            this.empresas = new HashSet<empresa>();
        }
    }
}
