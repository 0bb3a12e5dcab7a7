/*
 * Holds a boolean retorno, a condicao text and a mensagem, with no table, key or validation
 * attribute.
 */
namespace Repositorio.Entidades
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public partial class fnc_agendamentodelecaoregistro_montarcondicao
    {
        public bool retorno { get; set; }
        public string condicao { get; set; }
        public string mensagem { get; set; }
    }
}
