/*
 * Exercises the AgrupadorGrids helpers on one four-column DataGridView (GRUPO, NOME, VALOR, QTD)
 * that the constructor builds fresh for each test. Each test fills the grid with rows, hands it to
 * AgrupadorGrids and reads it back. Most checks go through tabela, which flattens each row to its
 * NOME and VALOR cells, so inserted subtotal and total rows appear as caption|amount pairs. Tests
 * that expect message boxes wrap the call in Tela.Caixas, which closes each box and records its
 * title and text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace UtilitiesBriroVia.Tests
{
    public class AgrupadorGridsTeste
    {
        /// <summary>
        /// AllowUserToAddRows is off so the grid holds no blank placeholder row, which would
        /// otherwise show up in Rows and in every row count and projection below.
        /// </summary>
        readonly DataGridView grid = new DataGridView { AllowUserToAddRows = false };
        /// <summary>
        /// Shared spec that tells the grouping calls to sum VALOR; with N2 the sums read "30,00",
        /// so the expectations assume a culture with a comma decimal separator and a dot for
        /// thousands.
        /// </summary>
        static readonly CampoFormato[] somarValor = { new CampoFormato("VALOR", "N2") };

        /// <summary>
        /// xUnit creates a new instance per test, so every test starts from an empty grid whose
        /// columns sit at indexes 0 to 3 in this order, which the asserts index directly.
        /// </summary>
        public AgrupadorGridsTeste()
        {
            foreach (var coluna in new[] { "GRUPO", "NOME", "VALOR", "QTD" })
                grid.Columns.Add(coluna, coluna);
        }

        /// <summary>
        /// Each array is one row in column order; a shorter array leaves its trailing cells null.
        /// </summary>
        void linhas(params object[][] valores)
        {
            foreach (var linha in valores) grid.Rows.Add(linha);
        }

        /// <summary>Cada linha como "NOME|VALOR".</summary>
        string[] tabela() => grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value + "|" + r.Cells[2].Value).ToArray();

        /// <summary>
        /// Property names match grid columns except EXTRA, which has no column, and NOME is a
        /// DateTime so a date format can be applied by name.
        /// </summary>
        public class Item
        {
            public string GRUPO { get; set; }
            public decimal VALOR { get; set; }
            public DateTime NOME { get; set; }
            public string EXTRA { get; set; }
        }

        [Fact]
        public void PreencherGridPorNomeDeColunaComFormatos()
        {
            var itens = new List<Item> { new Item { GRUPO = "A", VALOR = 1234.5m, NOME = new DateTime(2020, 5, 15), EXTRA = "x" } };
            AgrupadorGrids.preencherGrid(grid, itens, new List<CampoFormato> { new CampoFormato("VALOR", "N2"), new CampoFormato("NOME", "dd/MM/yyyy") }, false);
            // Cells come back in grid column order: GRUPO raw, NOME and VALOR formatted, and QTD
            // null because Item has no such property.
            Assert.Equal(new object[] { "A", "15/05/2020", "1.234,50", null }, grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));

            var dados = new DataTable();
            dados.Columns.Add("VALOR", typeof(decimal));
            dados.Columns.Add("GRUPO");
            dados.Columns.Add("SOBRA");
            dados.Columns.Add("OUTRA");
            dados.Columns.Add("MAIS");
            dados.Rows.Add(2.5m, "B", "s", "o", "m");
            dados.Rows.Add(3m, "C", "s", "o", "m");
            using (var caixas = new Tela.Caixas())
            {
                var g = grid;
                // The DataRowCollection overload with true is expected to raise three message
                // boxes, one for each table column the grid lacks; only the first text is checked.
                AgrupadorGrids.preencherGrid(ref g, dados.Rows, true);
                // Pumps messages so the Caixas timer can close the boxes; if they never all
                // appear, Esperar gives up after its default timeout.
                Tela.Esperar(() => caixas.Count == 3);
                Assert.Equal("Atenção: A Coluna: SOBRA vinda da sentença, não existe no Grid.", caixas[0]);
            }
            // Values land by column name without formatting, so 2.5 reads "2,5" and 3 reads "3",
            // while NOME and QTD stay empty.
            Assert.Equal(new[] { "B||2,5|", "C||3|" }, grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))));
        }

        [Fact]
        public void AbaixoSomaCadaGrupoEOTotalGeral()
        {
            linhas(new object[] { "A", "x", 10 }, new object[] { "A", "y", 20 }, new object[] { "B", "z", 5 });
            var g = grid;
            // ABAIXO puts each subtotal after its group, captioned "Total - (n)" with n the
            // group's row count; the grand total row is space-padded and sums 30 + 5 = 35.
            AgrupadorGrids.agruparLinhas(g, "GRUPO", somarValor, LocalAgrupamento.ABAIXO, null, true, true, 1);
            Assert.Equal(new[] { "x|10", "y|20", "Total - (2)|30,00", "z|5", "Total - (1)|5,00", "    TOTAL - (3)|     35,00" }, tabela());
        }

        [Fact]
        public void AcimaEAmbosPoemOsTitulosNoInicioDoGrupo()
        {
            linhas(new object[] { "A", "x", 10 }, new object[] { "A", "y", 20 }, new object[] { "B", "z", 5 });
            // ACIMA puts each header before its group and uses the given titles in group order
            // instead of "Total"; no grand total row appears in this run.
            AgrupadorGrids.agruparLinhas(grid, "GRUPO", somarValor, LocalAgrupamento.ACIMA, new[] { "Grupo 1", "Grupo 2" }, false, true, 1);
            Assert.Equal(new[] { "Grupo 1 - (2)|30,00", "x|10", "y|20", "Grupo 2 - (1)|5,00", "z|5" }, tabela());

            grid.Rows.Clear();
            linhas(new object[] { "A", "x", 10 }, new object[] { "A", "y", 20 }, new object[] { "B", "z", 5 });
            // AMBOS adds a title row above and a sum row below each group; in these runs the "-
            // (n)" count suffix appears only when the second flag is true.
            AgrupadorGrids.agruparLinhas(grid, "GRUPO", somarValor, LocalAgrupamento.AMBOS, new[] { "Grupo 1", "Grupo 2" }, false, false, 1);
            Assert.Equal(new[] { "Grupo 1|", "x|10", "y|20", "|30,00", "Grupo 2|", "z|5", "|5,00" }, tabela());

            grid.Rows.Clear();
            linhas(new object[] { "A", "x", 10 }, new object[] { "B", "z", 5 });
            // ABAIXOCOMTITULO puts the title and the sum together on one row after each group.
            AgrupadorGrids.agruparLinhas(grid, "GRUPO", somarValor, LocalAgrupamento.ABAIXOCOMTITULO, new[] { "Grupo 1", "Grupo 2" }, false, false, 1);
            Assert.Equal(new[] { "x|10", "Grupo 1|10,00", "z|5", "Grupo 2|5,00" }, tabela());
        }

        [Fact]
        public void ColunasNaoAgruparEPodeSomarSeparamESomam()
        {
            linhas(new object[] { "A", "x", 10, 1 }, new object[] { "A", "x", 5, 0 }, new object[] { "A", "y", 20, 2 });
            // Splits group A again whenever NOME (column 1) changes and writes captions into
            // column 0; column 3 is QTD.
            AgrupadorGrids.agruparLinhasMultiplos(grid, "GRUPO", somarValor, LocalAgrupamento.ABAIXO, null, true, true, 0, new[] { 1 }, 3);
            // The x subtotal is 10,00 rather than 15 because the x row whose QTD is 0 is left out
            // of the sum, yet the caption checked below still counts 2 rows; grand total 10 + 20 =
            // 30.
            Assert.Equal(new[] { "x|10", "x|5", "|10,00", "y|20", "|20,00", "|     30,00" }, tabela());
            // Captions sit in column 0 at rows 2, 4 and 5, so tabela, which reads only columns 1
            // and 2, shows them empty.
            Assert.Equal(new object[] { "Total - (2)", "Total - (1)", "    TOTAL - (3)" }, new[] { 2, 4, 5 }.Select(i => grid[0, i].Value));
        }

        [Fact]
        public void ColunaDeGrupoInexistenteAvisaENaoMuda()
        {
            linhas(new object[] { "A", "x", 10 });
            using (var caixas = new Tela.Caixas())
            {
                // An unknown grouping column is expected to produce one error box and to leave the
                // rows untouched.
                AgrupadorGrids.agruparLinhas(grid, "SETOR", somarValor, LocalAgrupamento.ABAIXO, null, true, true, 1);
                Assert.Equal(new[] { "Erro: Não foi possível encontrar a coluna SETOR" }, caixas);
            }
            Assert.Equal(new[] { "x|10" }, tabela());
        }

        [Fact]
        public void ImprimirTotalSoAcrescentaOTotalGeral()
        {
            linhas(new object[] { "A", "x", 10 }, new object[] { "B", "y", 2.5 });
            // Only a grand total row is appended (10 + 2.5 = 12,50, padded), with no per-group
            // rows despite two GRUPO values.
            AgrupadorGrids.imprimirTotal(grid, somarValor, 1);
            Assert.Equal(new[] { "x|10", "y|2,5", "    TOTAL|     12,50" }, tabela());
        }

        [Fact]
        public void ImprimirTotalPorNomePoeOTotalNaPrimeiraColunaVisivel()
        {
            // GRUPO is hidden and QTD moved to display position 0, so the first visible column
            // differs from column index 0.
            grid.Columns[0].Visible = false;
            grid.Columns[3].DisplayIndex = 0;
            linhas(new object[] { "A", "x", 10 }, new object[] { "B", "y", 2.5 });
            AgrupadorGrids.imprimirTotal(grid, new[] { "VALOR" });
            // The label lands in QTD, the first column by display order, and the name-only
            // overload prefixes the sum with R$.
            Assert.Equal(new object[] { null, null, "     R$ 12,50", "    TOTAL" }, grid.Rows[2].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
        }

        [Fact]
        public void PreencheLinhaComProximoSobeUmaLinhaEZera()
        {
            linhas(new object[] { null, null, null, 1 }, new object[] { null, null, null, null }, new object[] { "X", null, null, null });
            // The first list names the columns to fill from the next row and the second the
            // columns whose empty cells become 0.
            AgrupadorGrids.preencheLinhaComProximo(grid, new List<int> { 0 }, new List<int> { 3 });
            // A value moves up a single row only: row 1 takes X from row 2, but row 0 stays empty
            // because row 1 was empty when it was read; row 0 keeps its QTD of 1, and the null QTD
            // in rows 1 and 2 becomes 0.
            Assert.Equal(new[] { "|1", "X|0", "X|0" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "|" + r.Cells[3].Value));
        }
    }
}
