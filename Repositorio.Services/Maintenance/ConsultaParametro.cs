/*
 * Returns one named setting of a service, typed by the caller, creating it with a default on first
 * request. Each call opens its own parameter repository, looks up the row by service code and
 * parameter name, inserts a row holding the default text if none exists, and converts the text
 * with the Convert method chosen by enuFormatoCampo.
 */
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using System;
using System.Linq;

namespace Repositorio.Services.Maintenance
{
    public class ConsultaParametro
    {
        /// <summary>
        /// The numeric values are what gets stored in formatoparametro when a parameter is created.
        /// </summary>
        public enum enuFormatoCampo
        {
            Varchar = 1,
            Integer = 2,
            Boolean = 3,
            Numeric = 4,
            DateTime = 5
        }

        public object RetornaValor(int nCodigoServico,
                                   enuFormatoCampo FormatoCampo, 
                                   string NomeParametro, 
                                   string ValorPadrao)
        {
            object vReturn;
            string vValor;
            gerenciamentoservico_parametro registro;

            // If FormatoCampo holds a value outside the enum, no case runs and this plain object
            // is returned, which fails any cast by the caller.
            vReturn = new object();

            using (var repgerenciamentoservico_parametro = new gerenciamentoservico_parametroRepositorio())
            {
                registro = repgerenciamentoservico_parametro.Get(x => 
                                                                      x.codigoservico == nCodigoServico 
                                                                      && x.nomeparametro == NomeParametro
                                                                      ).FirstOrDefault();

                if (registro == null) // Registro não encontrado, vai efetuar a inclusão do mesmo com o valor padrão.
                {
                    // formatoparametro is written only here; for an existing row the caller's
                    // FormatoCampo, not the stored format, decides the conversion.
                    repgerenciamentoservico_parametro.Adicionar(new gerenciamentoservico_parametro()
                    {
                        codigoservico = nCodigoServico,
                        nomeparametro = NomeParametro,
                        formatoparametro = (int)FormatoCampo,
                        valorparametro = ValorPadrao,
                    });

                    repgerenciamentoservico_parametro.SaveAll();
                    vValor = ValorPadrao;
                }
                else 
                {
                    vValor = registro.valorparametro;
                }
                
                // Conversion uses the current culture; a null stored value gives 0, false or
                // DateTime.MinValue for the numeric, Boolean and date cases, while bad text throws
                // FormatException. For example "true" becomes true and "10" becomes 10.
                switch (FormatoCampo)
                {
                    case enuFormatoCampo.Varchar:
                            {
                                vReturn = Convert.ToString(vValor);
                                break;
                            }
                    case enuFormatoCampo.Integer:
                            {
                                vReturn = Convert.ToInt32(vValor);
                                break;
                            }
                    case enuFormatoCampo.Boolean:
                            {
                                vReturn = Convert.ToBoolean(vValor);
                                break;
                            }
                    case enuFormatoCampo.Numeric:
                            {
                                vReturn = Convert.ToDecimal(vValor);
                                break;
                            }
                    case enuFormatoCampo.DateTime:
                            {
                                vReturn = Convert.ToDateTime(vValor);
                                break;
                            }
                }
            }
            return vReturn;
        }

    }

}
