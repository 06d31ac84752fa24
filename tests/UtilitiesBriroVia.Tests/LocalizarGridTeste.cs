/*
 * Drives the grid search control over two grids registered with it, using its text box and either
 * its button or the Enter key. The constructor places the control and both grids on a shown form,
 * registers the grids with column arguments and collects each found-event in a list. Each test
 * types a value, then checks which cell became current, how many events fired or which message box
 * appeared.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace UtilitiesBriroVia.Tests
{
    public class LocalizarGridTeste : IDisposable
    {
        readonly Form tela = new Form();
        readonly LocalizarGrid_v2 localizar = new LocalizarGrid_v2();
        /// <summary>
        /// The first grid holds a number, a lowercase text and a decimal in column B; the second
        /// holds two uppercase texts.
        /// </summary>
        DataGridView primeiro = criarGrid(7, "ana", 12.5), segundo = criarGrid("MARIA", "JOSE");
        readonly List<object> localizados = new List<object>();

        /// <summary>
        /// Each value goes into column B with column A left empty, and the new-row placeholder is
        /// off so row indexes match the order of the values.
        /// </summary>
        static DataGridView criarGrid(params object[] valores)
        {
            var grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add("A", "A");
            grid.Columns.Add("B", "B");
            foreach (var valor in valores) grid.Rows.Add(null, valor);
            return grid;
        }

        public LocalizarGridTeste()
        {
            tela.Controls.AddRange(new Control[] { localizar, primeiro, segundo });
            // In the tests below, a hit in the first grid leaves column 0 current, while a hit in
            // the second, registered without the extra argument, leaves column 1 current.
            localizar.addDataGridView(ref primeiro, 1, 0);
            localizar.addDataGridView(ref segundo, 1);
            localizar.localizadoEvento += (s, e) => localizados.Add(s);
            tela.Show();
        }

        public void Dispose() => tela.Dispose();

        /// <summary>
        /// With comEnter, the control's private KeyDown handler is invoked through reflection with
        /// a Return key; otherwise the select button is clicked.
        /// </summary>
        void digitar(string texto, bool comEnter = false)
        {
            var caixa = (TextBox)localizar.Controls["textBoxPesqNum"];
            caixa.Text = texto;
            if (comEnter)
                localizar.GetType().GetMethod("TextBoxPesqNum_KeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(localizar, new object[] { caixa, new KeyEventArgs(Keys.Return) });
            else
                ((Button)localizar.Controls["buttonSelecionar"]).PerformClick();
        }

        [Fact]
        public void ExatoAchaNumeroPorValorETextoSemCaixa()
        {
            // "007" matches the cell holding 7, so exact mode compares numbers by value; "12,50"
            // matches 12.5 the same way, and " ANA" matches the lowercase text despite the leading
            // space and the case.
            digitar("007", true);
            Assert.Equal(0, primeiro.CurrentCell.RowIndex);
            Assert.Equal(0, primeiro.CurrentCell.ColumnIndex);
            digitar("12,50");
            Assert.Equal(2, primeiro.CurrentCell.RowIndex);
            digitar(" ANA");
            Assert.Equal(1, primeiro.CurrentCell.RowIndex);
            // Each successful search raises the found-event once, giving three.
            Assert.Equal(3, localizados.Count);
        }

        [Fact]
        public void ContemProcuraNoSegundoGridQuandoOPrimeiroNaoTem()
        {
            // In contains mode the partial text is absent from the first grid, so the search moves
            // on to the second grid and lands on its row 1.
            localizar.IsExatamenteIgual = false;
            digitar("os");
            Assert.Equal(1, segundo.CurrentCell.RowIndex);
            Assert.Equal(1, segundo.CurrentCell.ColumnIndex);
            Assert.Single(localizados);
        }

        [Fact]
        public void NadaAchadoAvisa()
        {
            using (var caixas = new Tela.Caixas())
            {
                // With no match in either grid, a single warning box is shown and no event fires.
                digitar("PEDRO");
                Assert.Equal(new[] { "Atenção: Nenhum registro localizado!" }, caixas);
            }
            Assert.Empty(localizados);
        }
    }
}
