/*
 * Exercises the row-marking helper on a grid with an ID column, a group column and a checkbox
 * column. Marcador is built with the indexes 0 and 2, which the tests show to be the column read
 * into its ID list and the checkbox it toggles. Each test sets the current cell or calls a marking
 * method, then compares the checked row indexes and the helper's stored ID list. recarregar
 * replaces all rows, to test re-marking after a reload.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace UtilitiesBriroVia.Tests
{
    public class MarcadorTeste : IDisposable
    {
        readonly Form tela = new Form();
        DataGridView grid = new DataGridView { AllowUserToAddRows = false, Dock = DockStyle.Fill };
        readonly Marcador marcador = new Marcador(0, 2);

        public MarcadorTeste()
        {
            grid.Columns.Add("ID", "ID");
            grid.Columns.Add("GRUPO", "GRUPO");
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "MARCADO" });
            // Row 0 gets an empty ID. The tests show marcarTodas skipping that row, and
            // MarcarComAgrupado marking the whole group from it; row 3 is moved to group B below,
            // so rows 0 to 2 share group A.
            recarregar("", "1", "2", "3");
            grid[1, 3].Value = "B";
            tela.Controls.Add(grid);
            tela.Show();
        }

        public void Dispose() => tela.Dispose();

        void recarregar(params string[] ids)
        {
            grid.Rows.Clear();
            foreach (var id in ids) grid.Rows.Add(id, "A", false);
        }

        /// <summary>
        /// Lists the indexes of rows whose checkbox cell is true, joined by commas, e.g. "1,2,3".
        /// </summary>
        string marcados() => string.Join(",", grid.Rows.Cast<DataGridViewRow>().Where(r => Convert.ToBoolean(r.Cells[2].Value)).Select(r => r.Index));

        [Fact]
        public void MarcaEDesmarcaALinhaAtualEPinta()
        {
            grid.CurrentCell = grid[1, 2];
            // Calling marcar twice on the same current row toggles it: first checked, listed and
            // with its ID cell painted blue, then unchecked, with the list empty and the colour
            // reset.
            marcador.marcar(ref grid);
            Assert.Equal("2", marcados());
            Assert.Equal(new[] { "2" }, marcador.getListaID());
            Assert.Equal(Color.Blue, grid[0, 2].Style.ForeColor);

            marcador.marcar(ref grid);
            Assert.Equal("", marcados());
            Assert.Equal(0, marcador.getCount());
            Assert.NotEqual(Color.Blue, grid[0, 2].Style.ForeColor);
        }

        [Fact]
        public void MarcaPorIdEPorListaEIdAusenteLanca()
        {
            grid.CurrentCell = grid[1, 1];
            // By ID, the row holding that ID is marked whatever the current cell is; an ID missing
            // from the grid throws NullReferenceException with a custom message.
            marcador.marcar(ref grid, "3");
            Assert.Equal("3", marcados());
            Assert.Equal("Id não encontrado no grid", Assert.Throws<NullReferenceException>(() => marcador.marcar(ref grid, "9")).Message);

            // The list overload marks the rows it finds and still keeps the unknown ID 9 in the
            // stored list; the order 3, 2, 9 shows the already-marked ID staying first.
            marcador.marcar(ref grid, new[] { "2", "3", "9" }.ToList());
            Assert.Equal("1,2,3", marcados());
            Assert.Equal(new[] { "3", "2", "9" }, marcador.getListaID());
        }

        [Fact]
        public void LinhaDeGrupoMarcaOGrupoInteiro()
        {
            grid.CurrentCell = grid[1, 0];
            // From row 0, the whole of group A (rows 0 to 2) gets checked, but only the two
            // non-empty IDs enter the list; from row 3, only that row of group B is added,
            // bringing the count to 3.
            marcador.MarcarComAgrupado(grid, 1);
            Assert.Equal("0,1,2", marcados());
            Assert.Equal(new[] { "1", "2" }, marcador.getListaID());

            grid.CurrentCell = grid[1, 3];
            marcador.MarcarComAgrupado(grid, 1);
            Assert.Equal(3, marcador.getCount());
        }

        [Fact]
        public void TodasNenhumaInverterERemarcar()
        {
            marcador.marcarTodas(ref grid);
            Assert.Equal("1,2,3", marcados());
            marcador.desmarcarTodas(ref grid);
            Assert.Equal(0, marcador.getCount());
            grid[2, 1].Value = true;
            // Inversion flips rows 1 to 3: row 1, checked by hand, becomes unchecked, while rows 2
            // and 3 become checked and enter the list.
            marcador.inverterMarcados(ref grid);
            Assert.Equal("2,3", marcados());
            Assert.Equal(new[] { "2", "3" }, marcador.getListaID());

            recarregar("4", "3");
            // After the reload, the stored IDs 2 and 3 are matched against the new rows; only ID 3
            // exists, now at row 1, so ID 2 drops out of the list.
            marcador.remarcar(ref grid);
            Assert.Equal("1", marcados());
            Assert.Equal(new[] { "3" }, marcador.getListaID());

            var colunaErrada = new Marcador(0, 9);
            // Column 9 does not exist, so marcarTodas wraps the failure in an Exception with a
            // fixed prefix.
            Assert.StartsWith("Erro ao marcar todas as linhas: ", Assert.Throws<Exception>(() => colunaErrada.marcarTodas(ref grid)).Message);
        }
    }
}
