using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuickConfigParametro;
using Repositorio.Entidades;
using Xunit;

namespace Repositorio.Tests
{
    public class QuickConfigParametroTests
    {
        private static T Controle<T>(Form form, string nome)
        {
            return (T)typeof(FrmPrincipal).GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void FrmPrincipal_ListaServicosEParametrosEGravaOValorEditado()
        {
            // O programa lê a conexão do seu config, procurado ao lado do programa.
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuickConfigParametro.exe.config"), true);
            Banco.Executar("delete from gerenciamentoservico_parametro; delete from gerenciamentoservico");
            Banco.Executar("insert into gerenciamentoservico values (3, 'AverbacaoService', ''), (1, 'MDService', ''), (2, 'CleanService', '')");
            Banco.Executar("insert into gerenciamentoservico_parametro values (1, 'logDebug', 3, 'false'), (1, 'CaminhoLog', 1, '/tmp'), (2, 'logSQL', 3, 'false')");

            using (var form = new FrmPrincipal())
            {
                form.Show();
                var combo = Controle<ComboBox>(form, "cmbServico");
                var grade = Controle<DataGridView>(form, "dgvParametro");

                Assert.Equal(new[] { 1, 2, 3 }, combo.Items.Cast<gerenciamentoservico>().Select(s => s.codigoservico));
                Assert.Equal(new[] { "CaminhoLog", "logDebug" }, grade.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["nomeparametro"].Value));
                Assert.Equal(new[] { "nomeparametro", "valorparametro" }, grade.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name));

                // Edição de um valor como a grade a faz: célula atual, edição, texto novo e fim da edição.
                grade.CurrentCell = grade.Rows[1].Cells["valorparametro"];
                Assert.True(grade.BeginEdit(true));
                grade.EditingControl.Text = "true";
                grade.EndEdit();
            }
            Assert.Equal("true", Banco.Consultar("select valorparametro from gerenciamentoservico_parametro where codigoservico = 1 and nomeparametro = 'logDebug'").Single());
        }
    }
}
