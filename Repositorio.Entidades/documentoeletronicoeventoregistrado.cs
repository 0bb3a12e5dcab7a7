/*
 * Maps one row of public.documentoeletronicoeventoregistrado, keyed by sequencia alone.
 */
namespace Repositorio.Entidades
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("documentoeletronicoeventoregistrado", Schema = "public")]
    public partial class documentoeletronicoeventoregistrado
    {
        /// <summary>
        /// The database never generates this value, so the caller must set it before inserting.
        /// Contexto builds this single-column key from [Key].
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public long sequencia { get; set; }
        public int grupodocumento { get; set; }
        public int empresadocumento { get; set; }
        public int filialdocumento { get; set; }
        public int situacaoeventoespecifico { get; set; }
        public int tipoinclusao { get; set; }
        public string numerolote { get; set; }
        public int numerosequenciadocumento { get; set; }
    }
}
