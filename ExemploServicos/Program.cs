using Repositorio.Services.ManifestacaoDestinatario;

namespace ExemploServicos
{
    /// <summary>
    /// Exemplo: executa uma vez a averbação pendente e a consulta da manifestação do destinatário.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            new Repositorio.Services.Averbacao.Averbacao().VerificarAverbacaoPendente();
            new Consulta().Consultar();
        }
    }
}
