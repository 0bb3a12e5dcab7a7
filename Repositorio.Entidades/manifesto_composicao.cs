/*
 * Maps one row of public.manifesto_composicao, identified by eight key parts. Each row holds the
 * values that identify a linked document, plus weight, freight, insurance and tax amounts. Every
 * key part has DatabaseGeneratedOption.None, so all eight must be set before saving, and two rows
 * clash only when all eight match. All the fields ending in documento are nullable, so a row can
 * exist without them.
 */
namespace Repositorio.Entidades
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("manifesto_composicao", Schema = "public")]
    public partial class manifesto_composicao
    {
        /// <summary>
        /// Order 0 to 7 fix the key as grupo, empresa, filial, unidade, diferenciadornumero, serie,
        /// numero, sequencia. Any lookup by key values, such as Find, must pass them in that order.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int grupo { get; set; }
        [Column(Order = 1)]
        [Key]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int empresa { get; set; }
        [Key]
        [Column(Order = 2)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int filial { get; set; }
        [Key]
        [Column(Order = 3)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int unidade { get; set; }
        [Key]
        [Column(Order = 4)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int diferenciadornumero { get; set; }
        [Key]
        [Column(Order = 5)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int serie { get; set; }
        [Key]
        [Column(Order = 6)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int numero { get; set; }
        /// <summary>
        /// As the last key part, sequencia tells apart rows that share the other seven values, for
        /// example sequencia 1 and 2 under the same numero.
        /// </summary>
        [Key]
        [Column(Order = 7)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int sequencia { get; set; }
        public Nullable<System.DateTime> dtinc { get; set; }
        public Nullable<System.DateTime> dtalt { get; set; }
        public Nullable<int> tipodocumento { get; set; }
        /// <summary>
        /// These refer to the document only by plain values, with no navigation or foreign key
        /// declared, so nothing here checks that the document exists.
        /// </summary>
        public Nullable<int> filialdocumento { get; set; }
        public Nullable<int> unidadedocumento { get; set; }
        public Nullable<int> diferenciadornumerodocumento { get; set; }
        public Nullable<int> seriedocumento { get; set; }
        public Nullable<int> numerodocumento { get; set; }
        public Nullable<int> pagarpremioentrega { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string cnpjcpfcodigoemissordocumento { get; set; }
        public Nullable<System.DateTime> dtemissaodocumento { get; set; }
        /// <summary>
        /// All amounts are nullable decimals with no range or precision attribute, so null, zero
        /// and negative values all pass these annotations.
        /// </summary>
        public Nullable<decimal> peso { get; set; }
        public Nullable<decimal> valormercadoria { get; set; }
        public Nullable<decimal> valorfretecif { get; set; }
        public Nullable<decimal> valorfretefob { get; set; }
        public Nullable<decimal> valortotalfrete { get; set; }
        public Nullable<decimal> quantidade { get; set; }
        public Nullable<decimal> pesobruto { get; set; }
        public Nullable<decimal> pesocubado { get; set; }
        public Nullable<decimal> m3 { get; set; }
        public Nullable<decimal> valorsegurorcfdc { get; set; }
        public Nullable<decimal> valorsegurorctrc { get; set; }
        public Nullable<decimal> valorsegurorctrcvi { get; set; }
        public Nullable<decimal> valortotalseguro { get; set; }
        public Nullable<decimal> valortaxapedagio { get; set; }
        public Nullable<decimal> valoricms { get; set; }
        public Nullable<decimal> pesoliquido { get; set; }
        /// <summary>
        /// Required can't fail on a non-nullable int, so an unset utilizarpesobruto is stored as 0;
        /// the same holds for enviadogerenciadorarisco.
        /// </summary>
        [Required(ErrorMessage="O campo utilizarpesobruto não foi definido.")]
        public int utilizarpesobruto { get; set; }
        public Nullable<decimal> pesorealcalculado { get; set; }
        public Nullable<System.DateTime> dttemp { get; set; }
        public Nullable<decimal> valorsegurorctac { get; set; }
        public Nullable<int> sequenciaentrega { get; set; }
        public Nullable<int> usuariogerenciamentorisco { get; set; }
        [Required(ErrorMessage="O campo enviadogerenciadorarisco não foi definido.")]
        public int enviadogerenciadorarisco { get; set; }
        public Nullable<int> codigoprojetoapisul { get; set; }
        public string descricaomercadoriaapisul { get; set; }
        public Nullable<int> remanifesto { get; set; }
        public Nullable<int> usuarioliberacaoremanifesto { get; set; }
    }
}
