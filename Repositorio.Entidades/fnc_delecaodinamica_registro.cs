/*
 * Holds a boolean retorno, a mensagem and an int linhasafetadas count, with no table, key or
 * validation attribute.
 */
namespace Repositorio.Entidades
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public partial class fnc_delecaodinamica_registro
    {
        public bool retorno { get; set; }
        public string mensagem { get; set; }
        public int linhasafetadas { get; set; }
    }
}
