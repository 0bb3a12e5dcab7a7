/*
 * Maps one entry of public.logsistema: when, on which computer and for which user a rotina logged
 * a mensagem, plus an int resolvido.
 */
namespace Repositorio.Entidades
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("logsistema", Schema = "public")]
    public partial class logsistema
    {
        /// <summary>
        /// With no DatabaseGenerated attribute, convention treats this single long key as generated
        /// by the database, unlike the other keys here.
        /// </summary>
        [Key]
        public long sequencia { get; set; }
        public Nullable<int> sistema { get; set; }
        public Nullable<System.DateTime> datahora { get; set; }
        public string computador { get; set; }
        public string usuariosistema { get; set; }
        public string rotina { get; set; }
        public string mensagem { get; set; }
        public string contexto { get; set; }
        [Required(ErrorMessage="O campo resolvido não foi definido.")]
        public int resolvido { get; set; }
    }
}
