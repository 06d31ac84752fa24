/*
 * User control that finds a typed value in one or more registered DataGridViews and moves the
 * selection to the first matching row. Grids are registered with addDataGridView, each with the
 * column to search and optionally a different column to mark, and are kept in registration order.
 * Pressing Enter in the text box or clicking the button calls localizarItem, which scans the grids
 * in that order, stops at the first grid with a match, sets its CurrentCell and raises
 * localizadoEvento. IsExatamenteIgual chooses between exact matching, numeric when the query
 * parses as a decimal, and case-insensitive substring matching.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Linq;

namespace UtilitiesBriroVia
{
    public partial class LocalizarGrid_v2 : UserControl
    {
        /// <summary>
        /// Define uma lista de Dados Localizacao
        /// </summary>
        List<DADOSLOCALIZACAO> listaGrids;

        /// <summary>
        /// Raised only on a match, with the matching grid's DADOSLOCALIZACAO entry as sender rather
        /// than the control itself.
        /// </summary>
        public event EventHandler localizadoEvento;

        /// <summary>
        /// Cria uma nova instancia do componente Localizar Grid v2
        /// </summary>
        public LocalizarGrid_v2()
        {
            InitializeComponent();

            this.listaGrids = new List<DADOSLOCALIZACAO>();

            // Exact matching is the default until the property is changed in the designer or code.
            this.IsExatamenteIgual = true;
        }
        
        /// <summary>
        /// Adiciona um DataGridView a lista de grids do componente
        /// </summary>
        /// <param name="dataGridView">DataGridView a ser adicionado</param>
        /// <param name="columnIndex">Coluna a ser pesquisada para localizar o registro digitado</param>
        public void addDataGridView(ref DataGridView dataGridView,int columnIndex)
        {
            // A null mark column makes localizarItem mark the searched column itself.
            this.addDataGridView(ref dataGridView, columnIndex, null);
        }

        /// <summary>
        /// Adiciona um DataGridView a lista de grids do componente
        /// </summary>
        /// <param name="dataGridView">DataGridView a ser adicionado</param>
        /// <param name="columnIndexPesquisar">Coluna a ser pesquisada para localizar o registro digitado</param>
        /// <param name="columnIndexMarcar">Coluna a ser marcada como CurrentCell</param>
        public void addDataGridView(ref DataGridView dataGridView, int columnIndexPesquisar, int? columnIndexMarcar)
        {
            try
            {
                // Only the reference to the grid is stored, so rows added to it later are included
                // in searches.
                this.listaGrids.Add(new DADOSLOCALIZACAO()
                {
                    INDEXCOLUNAPESQUISAR = columnIndexPesquisar,
                    INDEXCOLUNAMARCAR = columnIndexMarcar,
                    DATAGRIDVIEW = dataGridView
                });
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex);
            }
        }

        /// <summary>
        /// Localiza um registro em todos os DataGridView adicionados
        /// </summary>
        void localizarItem()
        {
            try
            {
                // With no grids registered, the exception is caught below and shown as an error
                // message instead of propagating.
                if (this.listaGrids.Count() <= 0)
                {
                    throw new NullReferenceException("Nenhum DataGridView vinculado ao componente!");
                }

                // A blank or whitespace-only query does nothing, not even the not-found message.
                if (this.textBoxPesqNum.Text.Trim() != string.Empty)
                {
                    bool found = false;
                    foreach (DADOSLOCALIZACAO grid in this.listaGrids)
                    {
                        IEnumerable<int> indices = null;

                        if (this.IsExatamenteIgual)
                        {
                            decimal valorPesquisa;
                            // A numeric query compares as a number, so 007 is matched as 7 rather
                            // than as text; cells that do not parse as decimal are skipped.
                            if (decimal.TryParse(this.textBoxPesqNum.Text, out valorPesquisa))
                            {
                                indices = from row in grid.DATAGRIDVIEW.Rows.Cast<DataGridViewRow>()
                                          where decimal.TryParse(row.Cells[grid.INDEXCOLUNAPESQUISAR].Value?.ToString(), out decimal valorTable) && row.Cells[grid.INDEXCOLUNAPESQUISAR].Value != null && Utilitarios.ToDecimal(row.Cells[grid.INDEXCOLUNAPESQUISAR].Value) == valorPesquisa
                                          select row.Index;
                            }
                            else
                            {
                                // Non-numeric exact queries compare trimmed, upper-cased text; a
                                // null cell yields null and never matches.
                                indices = from row in grid.DATAGRIDVIEW.Rows.Cast<DataGridViewRow>()
                                          where row.Cells[grid.INDEXCOLUNAPESQUISAR].Value?.ToString().Trim().ToUpper() == this.textBoxPesqNum.Text?.Trim().ToUpper()
                                          select row.Index;
                            }
                        }
                        else
                        {
                            // Substring mode: the cell is trimmed and upper-cased, then checked
                            // for the upper-cased query; null cells are skipped.
                            indices = from row in grid.DATAGRIDVIEW.Rows.Cast<DataGridViewRow>()
                                      where row.Cells[grid.INDEXCOLUNAPESQUISAR].Value != null && row.Cells[grid.INDEXCOLUNAPESQUISAR].Value.ToString().Trim().ToUpper().Contains(this.textBoxPesqNum.Text.ToUpper())
                                      select row.Index;
                        }

                        // The queries are lazy, so Count and FirstOrDefault each run the scan over
                        // the rows.
                        if (indices != null && indices.Count() > 0)
                        {
                            // Example: registered with search column 0 and mark column 2, a match
                            // in row 5 selects the cell at column 2, row 5.
                            int indexMarcar = grid.INDEXCOLUNAMARCAR ?? grid.INDEXCOLUNAPESQUISAR;
                            // The grid receives focus, and assigning CurrentCell moves the
                            // selection there and scrolls it into view.
                            grid.DATAGRIDVIEW.Focus();
                            grid.DATAGRIDVIEW.CurrentCell = grid.DATAGRIDVIEW[indexMarcar, indices.FirstOrDefault()];
                            found = true;
                            this.localizadoEvento?.Invoke(grid, EventArgs.Empty);
                            // Only the first grid with a match is used; later grids are not
                            // searched.
                            break;
                        }
                    }

                    if (!found)
                    {
                        // Selecting the query and refocusing the box lets the user type a new
                        // value over it.
                        Utilitarios.mensagemExclamacao("Nenhum registro localizado!", false);
                        this.textBoxPesqNum.SelectAll();
                        this.textBoxPesqNum.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilitarios.mensagemErro("Erro ao localizar registro: " + ex.Message);
            }
        }

        /// <summary>
        /// Adiciona os dados do DataGridView na Lista
        /// </summary>
        private class DADOSLOCALIZACAO
        {
            /// <summary>
            /// Column compared against the query.
            /// </summary>
            public int INDEXCOLUNAPESQUISAR { get; set; }
            /// <summary>
            /// Column whose cell becomes CurrentCell; null falls back to the search column.
            /// </summary>
            public int? INDEXCOLUNAMARCAR { get; set; }
            public DataGridView DATAGRIDVIEW { get; set; }            
        }

        private void ButtonSelecionar_Click(object sender, EventArgs e)
        {
            this.localizarItem();
        }

        /// <summary>
        /// Enter runs the same search as the button.
        /// </summary>
        private void TextBoxPesqNum_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.localizarItem();
            }
        }

        /// <summary>
        /// Browsable shows these properties in the designer's property grid; they read and write
        /// the button and label text directly.
        /// </summary>
        [Browsable(true)]
        public string TextoBotao
        {
            get
            {
                return this.buttonSelecionar.Text;
            }
            set
            {
                this.buttonSelecionar.Text = value;
            }
        }

        [Browsable(true)]
        public string TextoLabel
        {
            get
            {
                return this.labelLegenda.Text;
            }
            set
            {
                this.labelLegenda.Text = value;
            }
        }

        /// <summary>
        /// True gives exact or numeric matching, false gives case-insensitive substring matching.
        /// </summary>
        [Browsable(true)]
        public bool IsExatamenteIgual { get; set; }

        /// <summary>
        /// Selecting all on entry lets a new search replace the previous query.
        /// </summary>
        private void TextBoxPesqNum_Enter(object sender, EventArgs e)
        {
            this.textBoxPesqNum.SelectAll();
        }
    }
}
