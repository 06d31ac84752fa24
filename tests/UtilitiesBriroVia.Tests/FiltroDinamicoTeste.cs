/*
 * Drives the dynamic filter panel as a user would: each test shows a form with a grid, opens the
 * filter over it through ControladorFiltroDinamico, and reaches rows, buttons and the key handler
 * by control name and reflection. Filled rows come back as DataView RowFilter text, either from
 * montarFiltro or from the strings the search callback appends to pesquisas. Several of those
 * expressions are applied to in-memory DataTables to prove they select the expected rows.
 * Tela.Caixas captures the warning boxes raised for invalid input.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using UtilitiesBriroVia.FiltroDinamico;
using Xunit;

namespace UtilitiesBriroVia.Tests
{
    /// <summary>
    /// Disposed by xUnit after each test, which closes the form; each test gets its own form, grid
    /// and filter.
    /// </summary>
    public class FiltroDinamicoTeste : IDisposable
    {
        readonly Form tela = new Form { Size = new Size(900, 600) };
        /// <summary>
        /// The position and size here, with a bottom edge at 440, are what the layout test checks
        /// against.
        /// </summary>
        readonly DataGridView grid = new DataGridView { Location = new Point(12, 40), Size = new Size(700, 400) };
        /// <summary>
        /// Search callback target: each search by button or F5 appends the built condition.
        /// </summary>
        readonly List<string> pesquisas = new List<string>();
        FormFiltroDinamico filtro;

        /// <summary>
        /// Four shared field definitions; ativo uses the BIT special type, which offers Sim and Não
        /// and compares through CONVERT to System.Int32.
        /// </summary>
        static readonly ParametroFiltro nome = new ParametroFiltro("NOME", "Nome", typeof(string), null, null, ParametroFiltro.TiposEspeciais.NENHUM);
        static readonly ParametroFiltro idade = new ParametroFiltro("IDADE", "Idade", typeof(int), null, null, ParametroFiltro.TiposEspeciais.NENHUM);
        static readonly ParametroFiltro ativo = new ParametroFiltro("ATIVO", "Ativo", typeof(string), null, null, ParametroFiltro.TiposEspeciais.BIT);
        static readonly ParametroFiltro saldo = new ParametroFiltro("SALDO", "Saldo", typeof(decimal), null, null, ParametroFiltro.TiposEspeciais.NENHUM);

        public FiltroDinamicoTeste()
        {
            tela.Controls.Add(grid);
            tela.Show();
            abrir();
        }

        void abrir()
        {
            // Copied to a local because a readonly field cannot be passed by ref outside the
            // constructor.
            Control vinculado = grid;
            ControladorFiltroDinamico.abrirFiltroDinamico(tela, ref vinculado, new List<ParametroFiltro> { nome, saldo, idade, ativo }, pesquisas.Add);
            // The controller adds a panel named painelFiltroDinamico whose first child is the
            // filter form.
            filtro = (FormFiltroDinamico)tela.Controls["painelFiltroDinamico"].Controls[0];
        }

        public void Dispose() => tela.Dispose();

        /// <summary>
        /// Each filter line is one child of the private flow panel, in order.
        /// </summary>
        FlowLayoutPanel linhas => Tela.Campo<FlowLayoutPanel>(filtro, "flowLayoutPanel1");

        Control linha(int i) => linhas.Controls[i];

        /// <summary>
        /// Matches by name prefix, taking the first child of the row whose name starts with it.
        /// </summary>
        static Control parte(Control linha, string nome) => linha.Controls.Cast<Control>().First(c => c.Name.StartsWith(nome));

        /// <summary>Escolhe o campo, a operação e o valor de uma linha como o usuário faria.</summary>
        static void preencher(Control linha, ParametroFiltro campo, string operacao, string valor)
        {
            ((ComboBox)parte(linha, "comboBoxFiltro")).SelectedValue = campo.NomeBanco;
            ((ComboBox)parte(linha, "comboBoxOperacao")).SelectedValue = operacao;
            // The value editor depends on the field: a ComboBox for fields with fixed choices such
            // as ativo, where the value is selected; otherwise its Text is set.
            Control entrada = parte(linha, "panelValor").Controls[0];
            if (entrada is ComboBox lista) lista.SelectedValue = valor; else entrada.Text = valor;
        }

        /// <summary>
        /// Calls the private key handler directly; in these tests F2 adds a line, F5 searches and
        /// F9 removes the line whose button has focus.
        /// </summary>
        void tecla(Keys tecla) => filtro.GetType().GetMethod("FormFiltroDinamico_KeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(filtro, new object[] { filtro, new KeyEventArgs(tecla) });

        [Fact]
        public void PesquisarEntregaACondicaoQueFiltraAsLinhas()
        {
            // The % operation wraps the value in wildcards, and the quote inside it is doubled in
            // the output.
            preencher(linha(0), nome, "%", "an'a");
            filtro.adicionarFiltro(idade, ">=", "30");
            Assert.Equal(2, linhas.Controls.Count);

            ((Button)filtro.Controls["buttonPesquisar"]).PerformClick();

            // Lines are joined with AND, and the numeric value is still quoted.
            Assert.Equal(new[] { "NOME LIKE '%' + 'an''a' + '%'  AND IDADE >= '30'" }, pesquisas);
            var tabela = new DataTable();
            tabela.Columns.Add("NOME");
            tabela.Columns.Add("IDADE", typeof(int));
            tabela.Rows.Add("Mariana'anb", 40);
            tabela.Rows.Add("joan'a", 35);
            tabela.Rows.Add("Joan'a", 20);
            tabela.Rows.Add("Bruno", 50);
            var visao = new DataView(tabela) { RowFilter = pesquisas[0] };
            // LIKE on a DataTable ignores case here, so Joan'a matches the name but fails the age
            // test; Mariana'anb has no "an'a" and Bruno matches neither.
            Assert.Equal(new[] { "joan'a" }, visao.Cast<DataRowView>().Select(r => (string)r["NOME"]));
        }

        [Fact]
        public void PainelOcupaOLugarDoGridQueMantemABase()
        {
            Control painel = tela.Controls["painelFiltroDinamico"];
            Assert.Equal(new Point(12, 40), painel.Location);
            Assert.Equal(700, painel.Width);
            Assert.Equal(440, grid.Bottom);
            // The panel takes the grid's location and width, and the grid keeps its bottom edge
            // while starting 12 pixels below the panel.
            Assert.Equal(painel.Bottom + 12, grid.Top);
        }

        [Fact]
        public void SegundaAberturaNoMesmoFormMantemOFiltro()
        {
            preencher(linha(0), nome, "=", "Ana");
            // Reopening on the same form keeps the lines already filled, and the controller's
            // static montarFiltro still returns them.
            abrir();
            Assert.Equal("NOME = 'Ana'", ControladorFiltroDinamico.montarFiltro());
        }

        [Fact]
        public void BitCompararaSimENaoComoInteiro()
        {
            preencher(linha(0), ativo, "=", "0");
            Assert.Equal("CONVERT(ATIVO, System.Int32) = '0'", ControladorFiltroDinamico.montarFiltro());
            var tabela = new DataTable();
            tabela.Columns.Add("ATIVO", typeof(bool));
            tabela.Rows.Add(true);
            tabela.Rows.Add(false);
            // On a bool column false converts to 0, so only the false row passes the filter.
            Assert.Equal(new[] { false }, new DataView(tabela) { RowFilter = ControladorFiltroDinamico.montarFiltro() }.Cast<DataRowView>().Select(r => (bool)r["ATIVO"]));
            Assert.Equal(new[] { "Sim", "Não" }, ativo.ValoresPossiveis.Select(v => v.Texto));
        }

        [Fact]
        public void CampoOuValorInvalidoDaNuloENaoPesquisa()
        {
            using (var caixas = new Tela.Caixas())
            {
                var campo = (ComboBox)parte(linha(0), "comboBoxFiltro");
                // With no selection and an unknown typed name the field is invalid, so F5 warns
                // and never calls the callback.
                campo.SelectedIndex = -1;
                campo.Text = "Inexistente";
                tecla(Keys.F5);
                Assert.Empty(pesquisas);
                // montarFiltro returns null and warns again, which is why the same message appears
                // twice below.
                Assert.Null(filtro.montarFiltro());

                preencher(linha(0), ativo, "=", "7");
                // Typing a value outside the Sim and Não choices over a valid field gives the
                // third warning.
                parte(linha(0), "panelValor").Controls[0].Text = "Talvez";
                Assert.Null(filtro.montarFiltro());
                Assert.Equal(new[] { "Ação inválida: O filtro selecionado 'Inexistente' não é valido!", "Ação inválida: O filtro selecionado 'Inexistente' não é valido!", "Ação inválida: O valor selecionado 'Talvez' não é valido para o filtro 'CONVERT(ATIVO, System.Int32)'!" }, caixas);
            }
        }

        [Fact]
        public void TeclasAdicionamPesquisamERemovemLinhas()
        {
            // Each added line grows the form by 50 pixels, so two additions add 100.
            int altura = filtro.Height;
            tecla(Keys.F2);
            tecla(Keys.F2);
            Assert.Equal(3, linhas.Controls.Count);
            Assert.Equal(altura + 100, filtro.Height);
            preencher(linha(1), saldo, ">", "10");
            preencher(linha(2), idade, "<", "5");

            linha(0).Controls.Cast<Control>().First(c => c.Name.StartsWith("buttonRemover")).Focus();
            tecla(Keys.F9);
            Assert.Equal(2, linhas.Controls.Count);
            Assert.Equal(altura + 50, filtro.Height);
            tecla(Keys.F5);
            Assert.Equal(new[] { "SALDO > '10' AND IDADE < '5'" }, pesquisas);

            filtro.limparFiltros();
            // Cleared lines give an empty string, not the null returned for invalid input.
            Assert.Equal("", filtro.montarFiltro());
        }

        [Fact]
        public void OcultarEExpandirMudamAAlturaEViramAImagem()
        {
            for (int i = 0; i < 7; i++) tecla(Keys.F2);
            int baseForm = Tela.Campo<int>(filtro, "tamanhoInicialForm");
            // After seven additions the expected height is tamanhoInicialForm plus 300.
            Assert.Equal(baseForm + 300, filtro.Height);
            var botao = (Button)filtro.Controls["buttonMinimizar"];
            Color antes = ((Bitmap)botao.Image).GetPixel(0, 0);

            // Collapsing shrinks the filter to its base height plus 50, and the hosting panel
            // follows it.
            botao.PerformClick();
            Assert.Equal("&Expandir", botao.Text);
            Assert.Equal(baseForm + 50, filtro.Height);
            Assert.Equal(filtro.Height, tela.Controls["painelFiltroDinamico"].Height);

            botao.PerformClick();
            Assert.Equal("&Ocultar", botao.Text);
            Assert.Equal(baseForm + 300, filtro.Height);
            // The first pixel of the image is compared to show that expanding restores the
            // original icon.
            Assert.Equal(antes, ((Bitmap)botao.Image).GetPixel(0, 0));
        }

        [Fact]
        public void OcultarNaJanelaComMolduraGuardaAMoldura()
        {
            // Shown on its own as a bordered top-level window rather than inside the panel.
            using (var solto = new FormFiltroDinamico(new List<ParametroFiltro> { nome }, pesquisas.Add))
            {
                solto.Show();
                int moldura = solto.Height - solto.ClientSize.Height;
                Assert.True(moldura > 0);
                ((Button)solto.Controls["buttonMinimizar"]).PerformClick();
                Assert.Equal(Tela.Campo<int>(solto, "tamanhoInicialForm") + 50, solto.ClientSize.Height);
                // Collapsing changes the client height only, and the difference the border makes
                // stays the same.
                Assert.Equal(moldura, solto.Height - solto.ClientSize.Height);
            }
        }

        [Fact]
        public void CaixasNumericasAvisamTextoInvalido()
        {
            var aviso = Tela.Campo<ToolTip>(filtro, "toolTipValorInvalid");
            preencher(linha(0), idade, "=", "12a");
            Control inteiro = parte(linha(0), "panelValor").Controls[0];
            // The integer field shows a tooltip for "12a"; "-12" is accepted and clears it.
            Assert.NotEmpty(aviso.GetToolTip(inteiro));
            inteiro.Text = "-12";
            Assert.Empty(aviso.GetToolTip(inteiro));

            preencher(linha(0), saldo, "=", "1.5");
            Control numero = parte(linha(0), "panelValor").Controls[0];
            // The decimal field rejects "1.5" and accepts "-1,5", so a comma is the expected
            // separator.
            Assert.NotEmpty(aviso.GetToolTip(numero));
            numero.Text = "-1,5";
            Assert.Empty(aviso.GetToolTip(numero));
        }
    }
}
