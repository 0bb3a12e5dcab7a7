/*
 * Lets the user pick a service from a combo box and edit that service's parameter values in a
 * grid, saving each edit to the database as soon as it is made. On load, the form reads the
 * connection strings section from the config file, fills the combo with all services, then fills
 * the grid for the selected service. When the user commits a new combo choice, the grid reloads.
 * Every database access opens its own short-lived repository with the "ConnDB" connection string.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Configuration;

namespace QuickConfigParametro
{
    public partial class FrmPrincipal : Form
    {
        
        #region [ Propriedade  ]
        /// <summary>
        /// Set in FrmPrincipal_Load before anything touches the database, so every loader and the
        /// edit handler depend on Load having run first.
        /// </summary>
        private ConnectionStringsSection SectionConnectionString;

        /// <summary>
        /// This key must exist in the section read at load, since each repository is built from the
        /// entry under it.
        /// </summary>
        private static string NameConnectionString = "ConnDB";
        #endregion

        #region [ Construtor  ]
        public FrmPrincipal()
        {
            InitializeComponent();
        }
        #endregion

        #region [ Load Form ]
        private void FrmPrincipal_Load(object sender, EventArgs e)
        {
            SectionConnectionString = Repositorio.Util.Arquivo.getConnectionString("QuickConfigParametro.exe.config");

            // The combo must be filled first because CarregarGrid reads its SelectedValue; with an
            // empty service list nothing is selected and the grid stays empty.
            CarregarCombo();

            CarregarGrid();
        }
        #endregion

        #region [ Carregar combo ]
        private void CarregarCombo()
        {


            using (var Rep = new Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio(SectionConnectionString.ConnectionStrings[NameConnectionString].ToString()))
            {


                // Services appear in the combo in code order, not alphabetically by display name.
                var confs = Rep.GetAll().OrderBy(x => x.codigoservico);

                cmbServico.DataSource = confs.ToList();
                cmbServico.DisplayMember = "nome";
                cmbServico.ValueMember = "codigoservico";
            }
        }
        #endregion

        #region [ Carrega Grid ]
        private void CarregarGrid()
        {
            if (cmbServico.SelectedValue != null)
            {
                // The service code must fit in a 16-bit signed range (-32768 to 32767), or the
                // conversion throws.
                int codigoServico = Convert.ToInt16(cmbServico.SelectedValue);

                using (var Rep = new Repositorio.DAL.Repositorios.gerenciamentoservico_parametroRepositorio(SectionConnectionString.ConnectionStrings[NameConnectionString].ToString()))
                {
                    var _Dados = Rep.Get(x => x.codigoservico == codigoServico).OrderBy(x => x.nomeparametro);

                    // Binding a new list replaces the previous service's rows entirely.
                    dgvParametro.DataSource = _Dados.ToList();


                    // Runs after binding because the columns only exist once the grid has
                    // generated them from the bound list.
                    FormatarGrid();

                }
            }
        }
        #endregion

        #region [ Formatar grid ]
        private void FormatarGrid()
        {
            for (int i = 0; i < dgvParametro.Columns.Count; i++)
            {
                // Matching on the upper-cased name shows only the parameter name and value
                // columns; every other column is hidden.
                switch (dgvParametro.Columns[i].Name.ToUpper())
                {

                    case "NOMEPARAMETRO":
                        dgvParametro.Columns[i].HeaderText = "Nome parâmetro";
                        dgvParametro.Columns[i].ReadOnly = true;
                        dgvParametro.Columns[i].Width = 200;
                        dgvParametro.Columns[i].Visible = true;
                        break;

                    case "VALORPARAMETRO":
                        dgvParametro.Columns[i].HeaderText = "Valor parâmetro";
                        dgvParametro.Columns[i].ReadOnly = false;
                        dgvParametro.Columns[i].Width = 400;
                        dgvParametro.Columns[i].Visible = true;
                        break;

                    default:
                        dgvParametro.Columns[i].Visible = false;
                        break;
                }

            }

        }
        #endregion
        
        #region [ Cell events ]

        private void dgvParametro_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void dgvParametro_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Clears any error left on the row from an earlier edit.
            dgvParametro.Rows[e.RowIndex].ErrorText = String.Empty;

            int codigoServico = Convert.ToInt16(cmbServico.SelectedValue);
            // Takes the parameter name from column index 1, which follows the column order
            // generated from the bound type, not the name match used in FormatarGrid.
            var nomeParametro = dgvParametro.Rows[e.RowIndex].Cells[1].Value.ToString();
                
            using (var Rep = new Repositorio.DAL.Repositorios.gerenciamentoservico_parametroRepositorio(SectionConnectionString.ConnectionStrings[NameConnectionString].ToString()))
            {
                // Service code plus parameter name identify the stored record to update.
                var dados = Rep.Find(codigoServico, nomeParametro);

                // Only the value column can be edited here, since the name column is read-only and
                // every other column is hidden, so the edited cell holds the new value (null when the
                // text was cleared, saved as empty).
                dados.valorparametro = Convert.ToString(dgvParametro.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);


                // Each finished cell edit is written and saved at once, in its own repository.
                Rep.Atualizar(dados);
                Rep.SaveAll();
            }
        }

        private void dgvParametro_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
        }

        private void cmbServico_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cmbServico_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // This event fires only on a user's choice, not when the combo is bound in code, so
            // Load calls CarregarGrid itself.
            CarregarGrid();
        }

        private void dgvParametro_CellClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        #endregion

    }
}
