/*
 * Builds a window where the user stacks filter rows (column, operator, value) and turns them into
 * a WHERE-clause fragment that is passed to the search callback. Each row is a Panel in
 * flowLayoutPanel1, and its inputs are found by searching its children for a name fragment such as
 * "comboBoxFiltro" or "panelValor". Picking a column rebuilds that row's value input and operator
 * list, so new rows force the filter index to -1 and then 0 to fire that handler. Form height
 * follows the row count up to a cap that the hide/expand button switches. Only rows after the
 * first carry an AND/OR junction.
 */
namespace UtilitiesBriroVia.FiltroDinamico
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using UtilitiesBriroVia.Properties;

    public partial class FormFiltroDinamico : Form
    {
        #region Propiedades

        /// <summary>
        /// True while expanded: the next click on buttonMinimizar collapses the row area and flips
        /// this flag.
        /// </summary>
        private bool isMinimizar = true;
        /// <summary>
        /// Row-area height cap while collapsed; the constructor sets it to one row (tamanhoPainel).
        /// </summary>
        private int tamanhoMinimizado = 0;
        /// <summary>
        /// Row-area height cap while expanded; 300 fits six 50-pixel rows before the flow panel
        /// scrolls instead of the form growing.
        /// </summary>
        private int tamanhoMaximizado = 0;
        /// <summary>
        /// Fixed height of every filter row; ajustaTamanhoTela and the hide/expand logic count rows
        /// in multiples of it.
        /// </summary>
        private const int tamanhoPainel = 50;
        private int tamanhoInicialForm = 0;
        /// <summary>
        /// The cap in force now, switched between the two caps by buttonMinimizar_Click and
        /// compared with tamanhoPaineis in ajustaTamanhoTela.
        /// </summary>
        private int tamanhoMaximo = 0;
        /// <summary>
        /// Running total of row heights; ajustaTamanhoTela keeps it at row count times
        /// tamanhoPainel on every add and remove.
        /// </summary>
        private int tamanhoPaineis = 0;
        /// <summary>
        /// Suffix appended to the control names of each new row; it only increases, so names from
        /// removed rows are never reused.
        /// </summary>
        private int linhaAtual = 0;
        private List<ParametroFiltro> listaParametros;
        /// <summary>
        /// Receives the fragment built by montarFiltro each time a search runs.
        /// </summary>
        private ControladorFiltroDinamico.EventoPesquisar_Click eventoPesquisar_Click;

        #endregion

        #region Construtores

        /// <summary>
        /// Builds the first row while flowLayoutPanel1 is still empty, so that row has no junction
        /// combo; its operator list and value input are filled later, in FormFiltroDinamico_Load.
        /// Any failure is rethrown with a message prefix, keeping the original as inner exception.
        /// </summary>
        public FormFiltroDinamico(List<ParametroFiltro> listaParametros, ControladorFiltroDinamico.EventoPesquisar_Click eventoPesquisar_Click)
        {
            try
            {
                InitializeComponent();
                tamanhoMaximizado = 300;
                tamanhoMinimizado = tamanhoPainel;
                tamanhoMaximo = 300;
                // Captured before any row is added, so later client heights are this base plus the
                // row area; the frame, if any, comes on top.
                tamanhoInicialForm = ClientSize.Height;
                linhaAtual = 1;
                // Must be set before criarLinhaNoLayout, which reads it to fill the filter combo.
                ListaParametros = listaParametros;
                Panel panel = criarLinhaNoLayout();
                flowLayoutPanel1.Controls.Add(panel);
                // tamanhoPaineis goes from 0 to 50, under the 300 cap, so the form grows by one
                // row.
                ajustaTamanhoTela(panel, true);
                this.eventoPesquisar_Click = eventoPesquisar_Click;
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao constriur filtro dinâmico: " + ex.Message, ex);
            }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Setting the first row's filter combo to -1 and back to 0 guarantees an index change, so
        /// SelectedIndexChanged runs with the first column and builds the value input and operator
        /// list. Errors are shown to the user rather than thrown.
        /// </summary>
        private void FormFiltroDinamico_Load(object sender, EventArgs e)
        {
            try
            {
                // Controls[0] is the first row in the flow panel; with no rows this index throws
                // and the catch shows the message.
                IEnumerable<Control> comboBoxFiltro = flowLayoutPanel1.Controls[0].Controls.Cast<Control>().Where(control => control.Name.Contains("comboBoxFiltro"));
                ((ComboBox)comboBoxFiltro.FirstOrDefault()).SelectedIndex = -1;
                ((ComboBox)comboBoxFiltro.FirstOrDefault()).SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                Utilitarios.mensagemErro("Erro ao construir o filtro dinâmico: " + ex.Message);
            }
        }

        /// <summary>
        /// adicionarFiltro() rethrows its errors, so they are shown to the user here.
        /// </summary>
        private void buttonAdicionar_Click(object sender, EventArgs e)
        {
            try { adicionarFiltro(); }
            catch (Exception ex) { Utilitarios.mensagemErro("Erro ao adicionar filtro: " + ex.Message); }
        }

        /// <summary>
        /// Also reached by F5 and by Enter in a value input; pesquisarFiltro shows its own errors.
        /// </summary>
        private void buttonPesquisar_Click(object sender, EventArgs e)
        {
            pesquisarFiltro();
        }

        /// <summary>
        /// Toggles the row area between one visible row and up to six. Example with three rows
        /// (tamanhoPaineis 150): collapsing finds 150 &gt; 50, so the client height becomes
        /// tamanhoInicialForm + 50 and the flow panel scrolls; expanding finds 150 &lt; 300, so it
        /// becomes tamanhoInicialForm + 3 × 50.
        /// </summary>
        private void buttonMinimizar_Click(object sender, EventArgs e)
        {
            try
            {
                if (isMinimizar)
                {    //minimizar
                    buttonMinimizar.Text = "&Expandir";
                    tamanhoMaximo = tamanhoMinimizado;
                    // With no rows this gives the bare base height; with one row (50 <= 50) base
                    // plus that row.
                    if (tamanhoPaineis <= tamanhoMaximo)
                        ClientSize = new Size(ClientSize.Width, tamanhoInicialForm + flowLayoutPanel1.Controls.Count * tamanhoPainel);
                    else
                        ClientSize = new Size(ClientSize.Width, tamanhoInicialForm + tamanhoMaximo);
                }
                else
                {    //maximizar
                    buttonMinimizar.Text = "&Ocultar";
                    tamanhoMaximo = tamanhoMaximizado;
                    // With exactly six rows the else branch gives base + 300, the same as the row
                    // count would.
                    if (tamanhoPaineis < tamanhoMaximo)
                        ClientSize = new Size(ClientSize.Width, tamanhoInicialForm + flowLayoutPanel1.Controls.Count * tamanhoPainel);
                    else
                        ClientSize = new Size(ClientSize.Width, tamanhoInicialForm + tamanhoMaximo);
                }
                // Turns the button's image upside down in place on every toggle.
                buttonMinimizar.Image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                isMinimizar = !isMinimizar;
            }
            catch (Exception ex) { Utilitarios.mensagemErro("Erro ao ocultar/expandir o filtro: " + ex.Message); }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Builds one row panel without adding it to the form: a remove button, an optional
        /// junction combo, the filter combo, an operator combo and an empty bordered panel for the
        /// value input, with labels above, placed left to right 5 pixels apart. The caller must add
        /// the returned panel to flowLayoutPanel1 and call ajustaTamanhoTela. Advances linhaAtual.
        /// </summary>
        private Panel criarLinhaNoLayout()
        {
            try
            {
                int espacamentoComponentes = 5;

                #region Cria o button remover
                Button buttonRemover = new Button();
                buttonRemover.Location = new Point(0, 22);
                // Names carry linhaAtual, e.g. "buttonRemoverFiltro3" for the third row created;
                // lookups elsewhere use Contains, so the prefix is what matters.
                buttonRemover.Name = "buttonRemoverFiltro" + linhaAtual;
                buttonRemover.Size = new Size(72, 27);
                buttonRemover.TabIndex = 0;
                buttonRemover.UseVisualStyleBackColor = true;
                // The shared handler removes whatever panel is this button's parent, that is, this
                // row.
                buttonRemover.Click += buttonRemoverFiltro_Click;
                buttonRemover.Text = "Excluir";
                buttonRemover.TextAlign = ContentAlignment.MiddleCenter;
                buttonRemover.Image = Resources.buttonX5;
                buttonRemover.ImageAlign = ContentAlignment.MiddleCenter;
                buttonRemover.TextImageRelation = TextImageRelation.ImageBeforeText;
                toolTipAtalhos.SetToolTip(buttonRemover, "F9 - Excluir filtro");
                #endregion

                #region Cria o comboBox de junção
                // montarFiltro writes the SelectedValue (ValueMember "id") into the fragment, so
                // choosing "OU" emits OR.
                ItemComboBox[] comboBoxSource = new ItemComboBox[] { new ItemComboBox("E", "AND"), new ItemComboBox("OU", "OR") };
                ComboBox comboBoxJuncao = new ComboBox();
                comboBoxJuncao.FormattingEnabled = true;
                comboBoxJuncao.Location = new Point(buttonRemover.Location.X + buttonRemover.Width + espacamentoComponentes, 24);
                comboBoxJuncao.Name = "comboBoxJuncao" + linhaAtual;
                comboBoxJuncao.Size = new Size(121, 21);
                comboBoxJuncao.TabIndex = 1;
                comboBoxJuncao.DisplayMember = "texto";
                comboBoxJuncao.ValueMember = "id";
                comboBoxJuncao.DataSource = comboBoxSource;
                comboBoxJuncao.AutoCompleteMode = AutoCompleteMode.Suggest;
                comboBoxJuncao.AutoCompleteSource = AutoCompleteSource.ListItems;
                #endregion

                #region Cria o comboBox de filtros
                List<ItemComboBox> comboSourceFiltro = new List<ItemComboBox>();
                foreach (ParametroFiltro parametro in ListaParametros)
                    comboSourceFiltro.Add(new ItemComboBox(parametro.NomeFantasia, parametro.NomeBanco));
                ComboBox comboBoxFiltro = new ComboBox();
                comboBoxFiltro.FormattingEnabled = true;
                comboBoxFiltro.Location = new Point(comboBoxJuncao.Location.X + comboBoxJuncao.Width + espacamentoComponentes, 24);
                // Unlike the other inputs this name has no row suffix; every row's filter combo
                // has the same name and is found by searching within its own row.
                comboBoxFiltro.Name = "comboBoxFiltro";
                comboBoxFiltro.Size = new Size(268, 21);
                comboBoxFiltro.TabIndex = 2;
                // Picking a column rebuilds this row's value input and operator list.
                comboBoxFiltro.SelectedIndexChanged += comboBoxFiltro_SelectedIndexChanged;
                comboBoxFiltro.DisplayMember = "texto";
                comboBoxFiltro.ValueMember = "id";
                comboBoxFiltro.DataSource = comboSourceFiltro;
                comboBoxFiltro.AutoCompleteMode = AutoCompleteMode.Suggest;
                comboBoxFiltro.AutoCompleteSource = AutoCompleteSource.ListItems;
                #endregion

                #region Cria o comboBox de operação
                // Starting list without "Contém"; comboBoxFiltro_SelectedIndexChanged replaces it
                // with one chosen by the column type.
                ItemComboBox[] comboBoxOperacaoSource = new ItemComboBox[] {  new ItemComboBox("Igual a (=)", "="), new ItemComboBox("Maior que (>)", ">"), new ItemComboBox("Menor que (<)", "<"),
                                                                              new ItemComboBox("Maior ou igual a (>=)", ">="), new ItemComboBox("Menor ou igual a (<=)", "<="), new ItemComboBox("Diferente de (<>)", "<>") };
                ComboBox comboBoxOperacao = new ComboBox();
                comboBoxOperacao.FormattingEnabled = true;
                comboBoxOperacao.Location = new Point(comboBoxFiltro.Location.X + comboBoxFiltro.Width + espacamentoComponentes, 24);
                comboBoxOperacao.Name = "comboBoxOperacao" + linhaAtual;
                comboBoxOperacao.Size = new Size(117, 21);
                comboBoxOperacao.TabIndex = 4;
                comboBoxOperacao.DisplayMember = "texto";
                comboBoxOperacao.ValueMember = "id";
                comboBoxOperacao.DataSource = comboBoxOperacaoSource;
                comboBoxOperacao.AutoCompleteMode = AutoCompleteMode.Suggest;
                comboBoxOperacao.AutoCompleteSource = AutoCompleteSource.ListItems;
                #endregion

                #region Cria o painel do valor
                // Holds exactly one value input, docked to fill and swapped whenever the column
                // changes; montarFiltro reads its Controls[0].
                Panel panelValor = new Panel();
                panelValor.Location = new Point(comboBoxOperacao.Location.X + comboBoxOperacao.Width + espacamentoComponentes, 24);
                panelValor.Name = "panelValor" + linhaAtual;
                panelValor.Size = new Size(396, 21);
                panelValor.TabIndex = 6;
                panelValor.BorderStyle = BorderStyle.FixedSingle;
                #endregion

                #region Cria os labels
                System.Windows.Forms.Label labelJuncao = new System.Windows.Forms.Label();
                labelJuncao.AutoSize = true;
                labelJuncao.Location = new Point(comboBoxJuncao.Location.X, 8);
                labelJuncao.Name = "label1" + linhaAtual;
                labelJuncao.Size = new Size(42, 13);
                labelJuncao.TabIndex = 7;
                labelJuncao.Text = "Junção";

                System.Windows.Forms.Label labelFiltro = new System.Windows.Forms.Label();
                labelFiltro.AutoSize = true;
                labelFiltro.Location = new Point(comboBoxFiltro.Location.X, 8);
                labelFiltro.Name = "label2" + linhaAtual;
                labelFiltro.Size = new Size(29, 13);
                labelFiltro.TabIndex = 2;
                labelFiltro.Text = "Filtro";

                System.Windows.Forms.Label labelOperacao = new System.Windows.Forms.Label();
                labelOperacao.AutoSize = true;
                labelOperacao.Location = new Point(comboBoxOperacao.Location.X, 8);
                labelOperacao.Name = "label3" + linhaAtual;
                labelOperacao.Size = new Size(54, 13);
                labelOperacao.TabIndex = 8;
                labelOperacao.Text = "Operação";

                System.Windows.Forms.Label labelValor = new System.Windows.Forms.Label();
                labelValor.AutoSize = true;
                labelValor.Location = new Point(panelValor.Location.X, 8);
                labelValor.Name = "label4" + linhaAtual;
                labelValor.Size = new Size(31, 13);
                labelValor.TabIndex = 4;
                labelValor.Text = "Valor";
                #endregion

                #region Cria o painel e adiciona os componentes
                Panel panel = new Panel();
                // Both junction checks run before this row joins the flow panel, so a row is first
                // exactly when the panel is empty; montarFiltro writes a junction only for rows
                // that have the combo, so the fragment never starts with AND or OR.
                panel.Controls.Add(labelOperacao);
                // apenas a primeira linha não tem junção (auto ajuste do layout)
                if (flowLayoutPanel1.Controls.Count > 0)
                    panel.Controls.Add(labelJuncao);
                if (flowLayoutPanel1.Controls.Count > 0)
                    panel.Controls.Add(comboBoxJuncao);
                panel.Controls.Add(buttonRemover);
                panel.Controls.Add(labelValor);
                panel.Controls.Add(panelValor);
                panel.Controls.Add(comboBoxOperacao);
                panel.Controls.Add(comboBoxFiltro);
                panel.Controls.Add(labelFiltro);
                panel.Location = new Point(0, 0);
                panel.Name = "panel" + linhaAtual;
                // Height equals tamanhoPainel so the sizing arithmetic matches the real row
                // height.
                panel.Size = new Size(1016, tamanhoPainel);
                panel.Margin = new Padding(0, 0, 0, 0);
                panel.Padding = new Padding(0, 0, 0, 0);
                panel.TabIndex = 2;
                #endregion

                Utilitarios.colorirControls(BackColor, panel);
                // Next row gets the next suffix.
                linhaAtual++;
                return panel;
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao criar linha de filtro: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Adds or subtracts one row height (50) to tamanhoPaineis and changes the form Height by
        /// the same amount only while the rows fit under the current cap. With cap 300: adding the
        /// sixth row reaches 300 and grows the form; the seventh reaches 350 and does not, so the
        /// flow panel scrolls. Removing the seventh returns to 300, not below 300, so the size
        /// stays; removing the sixth drops to 250 and shrinks it.
        /// </summary>
        private void ajustaTamanhoTela(Panel painel, bool estaCriando)
        {
            try
            {
                int somaTamanho = tamanhoPainel;
                if (estaCriando == false) // removendo filtro
                    somaTamanho = -somaTamanho;

                tamanhoPaineis += somaTamanho; // em caso de adiçãoo, atualiza o tamanho atual dos paineis de filtros e, em caso de remoção, atualiza o tamanho retirando o painel excluído
                if (estaCriando && tamanhoPaineis <= tamanhoMaximo)
                    Height += somaTamanho;
                else if (!estaCriando && tamanhoPaineis < tamanhoMaximo)
                    Height += somaTamanho;
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao ajustar o tamanho do filtro: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// A null from montarFiltro means the user was already told why, so the callback is
        /// skipped; with no rows the empty string is still passed on.
        /// </summary>
        private void pesquisarFiltro()
        {
            try
            {
                string where = montarFiltro();
                if (where == null)
                    return;
                eventoPesquisar_Click(where);
            }
            catch (Exception ex) { Utilitarios.mensagemErro("Erro ao confirmar filtro: " + ex.Message); }
        }

        /// <summary>
        /// Adds one row through the same steps as the constructor and forces the filter combo from
        /// -1 to 0 so the row's value input and operators exist before it is returned. Exceptions
        /// pass to the caller unchanged.
        /// </summary>
        private Panel adicionarFiltro()
        {
            try
            {
                Panel panel = criarLinhaNoLayout();
                flowLayoutPanel1.Controls.Add(panel);
                ajustaTamanhoTela(panel, true);
                IEnumerable<Control> comboBoxFiltro = panel.Controls.Cast<Control>().Where(control => control.Name.Contains("comboBoxFiltro"));
                ((ComboBox)comboBoxFiltro.FirstOrDefault()).SelectedIndex = -1;
                ((ComboBox)comboBoxFiltro.FirstOrDefault()).SelectedIndex = 0;
                return panel;
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Detaches the row, reduces the height bookkeeping, disposes it, then strips the junction
        /// combo and its label from whichever row now comes first in the flow panel's control
        /// order, so the fragment cannot start with AND or OR. Errors are shown, not thrown.
        /// Removing the last row leaves an empty panel, and montarFiltro then returns an empty
        /// string.
        /// </summary>
        private void removerFiltro(Control painel)
        {
            try
            {
                flowLayoutPanel1.Controls.Remove(painel);
                ajustaTamanhoTela((Panel)painel, false);
                // The removed row and its inputs are disposed, not just dropped.
                painel.Dispose();
                if (flowLayoutPanel1.Controls.Count > 0)
                {
                    IEnumerable<Control> listaOrdenacao = flowLayoutPanel1.Controls.Cast<Control>().Where(control => control.Name.Contains("panel")); // atualiza a junção principal
                    listaOrdenacao.OrderBy(row => row.Name);// apenas a primeira linha não tem junção (auto ajuste do layout)
                    IEnumerable<Control> comboBoxJuncao = listaOrdenacao.FirstOrDefault().Controls.Cast<Control>().Where(control => control.Name.Contains("comboBoxJuncao"));
                    // The junction label is named "label1" plus the row suffix; the other labels
                    // start with "label2" to "label4", so this fragment matches only the junction
                    // label.
                    IEnumerable<Control> labels = listaOrdenacao.FirstOrDefault().Controls.Cast<Control>().Where(control => control.Name.Contains("label1"));

                    foreach (Control comboBox in comboBoxJuncao)
                        (listaOrdenacao.FirstOrDefault()).Controls.Remove(comboBox);
                    foreach (Control label in labels)
                        (listaOrdenacao.FirstOrDefault()).Controls.Remove(label);
                }
            }
            catch (Exception ex) { Utilitarios.mensagemErro("Erro ao remover filtro: " + ex.Message); }
        }

        /// <summary>
        /// Public entry that runs the same search as F5.
        /// </summary>
        public void pesquisar()
        {
            pesquisarFiltro();
        }

        /// <summary>
        /// Copies the rows into a list first because removerFiltro changes
        /// flowLayoutPanel1.Controls while it runs. Afterwards no rows remain, and the next row
        /// added has no junction since the panel is empty.
        /// </summary>
        public void limparFiltros()
        {
            foreach (Panel item in flowLayoutPanel1.Controls.Cast<Panel>().ToList())
                removerFiltro(item);
        }

        /// <summary>
        /// Adds a row preset to a column, operator and value. Order matters: selecting the column
        /// fires comboBoxFiltro_SelectedIndexChanged, which replaces the operator list and the
        /// value input, so operator and value must be set after it.
        /// </summary>
        public void adicionarFiltro(ParametroFiltro filtro, string operacao, string valor)
        {
            try
            {
                Panel panel = adicionarFiltro();
                IEnumerable<Control> comboBoxFiltro = panel.Controls.Cast<Control>().Where(control => control.Name.Contains("comboBoxFiltro"));
                ((ComboBox)comboBoxFiltro.FirstOrDefault()).SelectedValue = filtro.NomeBanco;

                IEnumerable<Control> comboBoxOperacao = panel.Controls.Cast<Control>().Where(control => control.Name.Contains("comboBoxOperacao"));
                ((ComboBox)comboBoxOperacao.FirstOrDefault()).SelectedValue = operacao;

                IEnumerable<Control> panelValor = panel.Controls.Cast<Control>().Where(control => control.Name.Contains("panelValor"));
                // Dispatches on the runtime type name in upper case; a value-list combo is set by
                // value, and every other input (plain, masked or numeric text box, date picker)
                // receives the text directly.
                switch (panelValor.FirstOrDefault().Controls[0].GetType().Name.ToUpper())
                {
                    case "COMBOBOX":
                        ((ComboBox)panelValor.FirstOrDefault().Controls[0]).SelectedValue = valor;
                        break;
                    case "TEXTBOX":
                    default:
                        panelValor.FirstOrDefault().Controls[0].Text = valor;
                        break;
                }
            }
            catch (Exception ex) { Utilitarios.mensagemErro("Erro ao adicionar filtro: " + ex.Message); }
        }

        /// <summary>
        /// Walks the rows in flow-panel order and appends for each the junction value padded with
        /// spaces when the row has one, the column's NomeBanco, the operator and the quoted value.
        /// Example: a first row Nome, "Contém", a'b gives "Nome LIKE '%' + 'a''b' + '%' "; a second
        /// row E, Idade, "&gt;", 30 appends " AND Idade &gt; '30'". Returns null, after telling the
        /// user, when a column or listed value is not a valid selection, or on any error.
        /// </summary>
        public string montarFiltro()
        {
            try
            {
                StringBuilder where = new StringBuilder();
                foreach (Control painel in flowLayoutPanel1.Controls)
                {
                    IEnumerable<Control> comboJuncao = painel.Controls.Cast<Control>().Where(control => control.Name.Contains("comboBoxJuncao"));
                    // The first row has no junction combo, so nothing precedes its column name.
                    if (comboJuncao.Count() > 0)
                        where.Append(" " + ((ComboBox)comboJuncao.FirstOrDefault()).SelectedValue.ToString() + " ");

                    IEnumerable<Control> comboFiltro = painel.Controls.Cast<Control>().Where(control => control.Name.Contains("comboBoxFiltro"));
                    // SelectedValue is null when no item is selected, e.g. after typing text that
                    // matches no entry.
                    if (((ComboBox)comboFiltro.FirstOrDefault()).SelectedValue == null)
                    {
                        Utilitarios.mensagemInformacao("O filtro selecionado '" + comboFiltro.FirstOrDefault().Text + "' não é valido!", "Ação inválida");
                        return null;
                    }
                    where.Append(((ComboBox)comboFiltro.FirstOrDefault()).SelectedValue.ToString());
                    string nomeFiltro = ((ComboBox)comboFiltro.FirstOrDefault()).SelectedValue.ToString();

                    IEnumerable<Control> comboOperacao = painel.Controls.Cast<Control>().Where(control => control.Name.Contains("comboBoxOperacao"));
                    string operador = ((ComboBox)comboOperacao.FirstOrDefault()).SelectedValue.ToString();
                    // "%" is the "Contém" choice: it becomes LIKE with the value wrapped in '%'
                    // through + concatenation, a contains match.
                    if (operador == "%")
                        where.Append(" LIKE '%' + ");
                    else
                        where.Append(" " + operador + " ");

                    IEnumerable<Control> panelValor = painel.Controls.Cast<Control>().Where(control => control.Name.Contains("panelValor"));
                    // Whatever the input, the value is written in single quotes with embedded
                    // quotes doubled, numbers included: a'b becomes 'a''b'.
                    string valorDigitado = "";
                    switch (panelValor.FirstOrDefault().Controls[0].GetType().Name.ToUpper())
                    {
                        case "COMBOBOX":
                            if (((ComboBox)panelValor.FirstOrDefault().Controls[0]).SelectedValue == null)
                            {
                                Utilitarios.mensagemInformacao("O valor selecionado '" + panelValor.FirstOrDefault().Controls[0].Text + "' não é valido para o filtro '" + nomeFiltro + "'!", "Ação inválida");
                                return null;
                            }
                            valorDigitado = ((ComboBox)panelValor.FirstOrDefault().Controls[0]).SelectedValue.ToString();
                            break;
                        case "TEXTBOX":
                        default:
                            // For a date picker this is its displayed text in the short format set
                            // when it was created.
                            valorDigitado = panelValor.FirstOrDefault().Controls[0].Text;
                            break;
                    }
                    where.Append("'" + valorDigitado.Replace("'", "''") + "'");

                    if (operador == "%")
                        where.Append(" + '%' ");
                }
                // With no rows this is the empty string.
                return where.ToString();
            }
            catch (Exception ex)
            {
                Utilitarios.mensagemErro("Erro ao montar filtro: " + ex.Message);
                return null;
            }
        }

        #endregion

        #region Métodos

        #region Métodos dos Eventos

        /// <summary>
        /// Read by criarLinhaNoLayout for each filter combo and by the column handler to find the
        /// chosen parameter; replacing it affects rows created afterwards and later column changes.
        /// </summary>
        public List<ParametroFiltro> ListaParametros
        {
            get { return listaParametros; }
            set { listaParametros = value; }
        }

        /// <summary>
        /// The sender is a row's remove button, so its parent is the row panel.
        /// </summary>
        private void buttonRemoverFiltro_Click(object sender, EventArgs e)
        {
            removerFiltro(((Control)sender).Parent);
        }

        /// <summary>
        /// Rebuilds a row's value input and operators for the chosen column. The input is picked in
        /// order: a mask gives a MaskedTextBox; otherwise a nonempty ValoresPossiveis gives a combo
        /// of those items; otherwise the type name decides (DateTime a short date picker, Int32 and
        /// Double/Decimal checked text boxes, anything else a plain text box). The first operator
        /// in the new list becomes the selected one.
        /// </summary>
        private void comboBoxFiltro_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox comboBoxFiltro = (ComboBox)sender;
                // At index -1 there is no value and nothing is rebuilt; the -1 then 0 step in the
                // callers relies on this.
                if (comboBoxFiltro.SelectedValue != null)
                {
                    // Matched by NomeBanco, the combo's value; the first match wins if names
                    // repeat.
                    ParametroFiltro parametro = ListaParametros.FirstOrDefault(row => row.NomeBanco == comboBoxFiltro.SelectedValue.ToString());

                    Control controle;
                    //criando o controle (textbox mascara, textbox normal, combobox dos valores possíveis, dateTimePicker)
                    if (!string.IsNullOrEmpty(parametro.Mascara))
                        controle = new MaskedTextBox(parametro.Mascara);
                    else if (parametro.ValoresPossiveis != null && parametro.ValoresPossiveis.Count > 0)
                    {
                        ComboBox comboBox = new ComboBox();
                        comboBox.Name = "comboBoxValoresPossiveis" + linhaAtual;

                        List<ItemComboBox> comboBoxSource = new List<ItemComboBox>();
                        // Copied into new items, so each row's combo binds to its own list.
                        foreach (ItemComboBox item in parametro.ValoresPossiveis)
                            comboBoxSource.Add(new ItemComboBox(item.Texto, item.Id));

                        comboBox.AutoCompleteMode = AutoCompleteMode.Suggest;
                        comboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
                        comboBox.DataSource = comboBoxSource;
                        comboBox.DisplayMember = "texto";
                        comboBox.ValueMember = "id";
                        controle = comboBox;
                    }
                    else
                    {
                        // Chosen by the type's short Name, so float ("Single") and byte get a
                        // plain text box here though they get the numeric operators below.
                        switch (parametro.Tipo.Name)
                        {
                            case "DateTime":
                                controle = new DateTimePicker() { Format = DateTimePickerFormat.Short };
                                break;
                            case "Int32":
                                TextBox textboxInt = new TextBox();
                                textboxInt.TextChanged += textboxInt_TextChanged;
                                controle = textboxInt;
                                break;
                            case "Double":
                            case "Decimal":
                                TextBox textboxDouble = new TextBox();
                                textboxDouble.TextChanged += textboxDouble_TextChanged;
                                controle = textboxDouble;
                                break;
                            case "String":
                            default:
                                controle = new TextBox();
                                break;
                        }
                    }

                    //criando as operações
                    IEnumerable<Control> comboBoxOperacao = comboBoxFiltro.Parent.Controls.Cast<Control>().Where(control => control.Name.Contains("comboBoxOperacao"));
                    ItemComboBox[] operadoresPermitidos = null;
                    // Numeric and date columns get six comparisons with "=" first; bool gets only
                    // = and <>; other columns without a value list get "Contém" first, making LIKE
                    // the default for free text; value-list columns get "=" first. The numeric
                    // test runs first, so a numeric column with a value list still gets the
                    // comparisons.
                    if (parametro.Tipo == typeof(int) || parametro.Tipo == typeof(decimal) ||
                        parametro.Tipo == typeof(double) || parametro.Tipo == typeof(float) ||
                        parametro.Tipo == typeof(byte) || parametro.Tipo == typeof(DateTime))
                        operadoresPermitidos = new ItemComboBox[] { new ItemComboBox("Igual a (=)", "="), new ItemComboBox("Diferente de (<>)", "<>"), new ItemComboBox("Maior que (>)", ">"), new ItemComboBox("Menor que (<)", "<"), new ItemComboBox("Maior ou igual a (>=)", ">="), new ItemComboBox("Menor ou igual a (<=)", "<=") };
                    else if (parametro.Tipo == typeof(bool))
                        operadoresPermitidos = new ItemComboBox[] { new ItemComboBox("Igual a (=)", "="), new ItemComboBox("Diferente de (<>)", "<>") };
                    else if (parametro.ValoresPossiveis == null || parametro.ValoresPossiveis.Count == 0)
                        operadoresPermitidos = new ItemComboBox[] { new ItemComboBox("Contém (%)", "%"), new ItemComboBox("Igual a (=)", "="), new ItemComboBox("Diferente de (<>)", "<>") };
                    else
                        operadoresPermitidos = new ItemComboBox[] { new ItemComboBox("Igual a (=)", "="), new ItemComboBox("Contém (%)", "%"), new ItemComboBox("Diferente de (<>)", "<>") };
                    ((ComboBox)comboBoxOperacao.FirstOrDefault()).DataSource = operadoresPermitidos;

                    //adicionando o controle
                    IEnumerable<Control> panelValor = comboBoxFiltro.Parent.Controls.Cast<Control>().Where(control => control.Name.Contains("panelValor"));
                    // Only true once the combo sits inside a row, since the search is over its
                    // parent's controls.
                    if (panelValor.Count() > 0)
                    {
                        controle.KeyDown += ControlValor_KeyDown;
                        controle.Dock = DockStyle.Fill;
                        // Clearing first keeps a single value input in the panel, because
                        // montarFiltro reads Controls[0]. The old input is disposed, not just
                        // dropped.
                        foreach (Control antigo in panelValor.FirstOrDefault().Controls.Cast<Control>().ToList())
                            antigo.Dispose();
                        panelValor.FirstOrDefault().Controls.Clear();
                        panelValor.FirstOrDefault().Controls.Add(controle);
                        // Focus passes to the new input and then back to the filter combo, which
                        // keeps it.
                        controle.Focus();
                        comboBoxFiltro.Focus();
                    }
                }
            }
            catch (Exception ex) { throw new Exception("Erro ao trocar o parâmetro do filtro: " + ex.Message, ex); }
        }

        /// <summary>
        /// Enter in any value input runs the same search as F5.
        /// </summary>
        private void ControlValor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                pesquisarFiltro();
        }

        /// <summary>
        /// Each edit of an Int32 text box is checked by Utilitarios.eventoVerificarNumInt, which is
        /// given the warning tooltip to show.
        /// </summary>
        private void textboxInt_TextChanged(object sender, EventArgs e)
        {
            Utilitarios.eventoVerificarNumInt(sender, toolTipValorInvalid, Utilitarios.PermiteNumero.NEGATIVO, false);
        }

        /// <summary>
        /// Same check for Double and Decimal text boxes, through
        /// Utilitarios.eventoVerificarNumDouble.
        /// </summary>
        private void textboxDouble_TextChanged(object sender, EventArgs e)
        {
            Utilitarios.eventoVerificarNumDouble(sender, toolTipValorInvalid, true, true);
        }
        #endregion

        /// <summary>
        /// Runs even while a child control has focus because the form has KeyPreview set: F2 adds a
        /// row, F5 searches, F9 removes the row holding the focused control, if any.
        /// </summary>
        private void FormFiltroDinamico_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F2: // adicionar
                    adicionarFiltro();
                    break;
                case Keys.F5: // pesquisar
                    pesquisarFiltro();
                    break;
                case Keys.F9: // excluir
                    // The fragment "panel" matches the row panels, the direct children of the flow
                    // panel.
                    IEnumerable<Control> removerPainel = flowLayoutPanel1.Controls.Cast<Control>().Where(control => control.Name.Contains("panel") && control.ContainsFocus);
                    if (removerPainel.Count() > 0)
                        removerFiltro(removerPainel.FirstOrDefault());
                    break;
            }
        }
        #endregion
    }
}
