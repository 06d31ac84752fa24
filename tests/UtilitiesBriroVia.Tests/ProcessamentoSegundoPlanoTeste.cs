/*
 * Tests a background query runner. It hides a grid, puts a panel named panelSegundoPlano on the
 * form, runs a query off the UI thread, fills a BindingSource and then calls a completion handler.
 * A Windows Forms synchronization context is installed so completion work comes back to the form's
 * thread, and Tela.Esperar waits on a condition between steps. The tests cover the normal path, a
 * failing query, cancelling everything, replacing a running query on the same grid, and cancelling
 * after an earlier run finished; finalizados counts completion-handler calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace UtilitiesBriroVia.Tests
{
    public class ProcessamentoSegundoPlanoTeste : IDisposable
    {
        readonly Form tela = new Form();
        readonly DataGridView grid = new DataGridView();
        readonly BindingSource fonte = new BindingSource();
        readonly ProcessamentoSegundoPlano processamento = new ProcessamentoSegundoPlano();
        int finalizados;

        public ProcessamentoSegundoPlanoTeste()
        {
            tela.Controls.Add(grid);
            tela.Show();
            // The handler takes RunWorkerCompletedEventArgs, whose events are posted through the
            // current synchronization context, so setting it here makes them run on this thread.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        public void Dispose() => tela.Dispose();

        /// <summary>
        /// Counts completions; it stays at zero when a query fails or is cancelled.
        /// </summary>
        void finalizar(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) => finalizados++;

        [Fact]
        public void ConsultaEnchaOBindingSourceEMostraOGrid()
        {
            // Right after the start, the grid is hidden and the panel is on the form; after
            // completion, the source holds the query result, the grid is visible again and the
            // panel is gone.
            processamento.iniciarProcessamento(grid, () => new List<object> { "a", "b" }, finalizar, fonte);
            Assert.False(grid.Visible);
            Assert.NotNull(tela.Controls["panelSegundoPlano"]);

            Tela.Esperar(() => finalizados == 1);
            Assert.Equal(new object[] { "a", "b" }, fonte.List.Cast<object>());
            Assert.True(grid.Visible);
            Assert.Null(tela.Controls["panelSegundoPlano"]);

            // The overload with an argument passes 42 into the query, and that value becomes the
            // source's only item.
            processamento.iniciarProcessamento(grid, p => new List<object> { p }, 42, finalizar, fonte);
            Tela.Esperar(() => finalizados == 2);
            Assert.Equal(new object[] { 42 }, fonte.List.Cast<object>());
        }

        [Fact]
        public void ConsultaQueFalhaAvisaEDevolveOGrid()
        {
            using (var caixas = new Tela.Caixas())
            {
                // A throwing query gives one error box with the exception message appended; it
                // leaves the source without a DataSource, shows the grid again and skips the
                // completion handler.
                processamento.iniciarProcessamento(grid, () => throw new InvalidOperationException("sem conexão"), finalizar, fonte);
                Tela.Esperar(() => caixas.Count == 1);
                Assert.Equal(new[] { "Erro: Erro ao finalizar o processamento da consulta: sem conexão" }, caixas);
            }
            Assert.True(grid.Visible);
            Assert.Null(fonte.DataSource);
            Assert.Equal(0, finalizados);
        }

        [Fact]
        public void CancelarTodosNaoChamaOFinalizar()
        {
            var liberar = new ManualResetEvent(false);
            // The query blocks on the event, so the run is still active when it is counted and
            // cancelled.
            processamento.iniciarProcessamento(grid, () => { liberar.WaitOne(); return new List<object>(); }, finalizar, fonte);
            Assert.Equal(1, processamento.CountProcessamentosRodando());

            processamento.cancelarTodosProcessamentos();
            liberar.Set();
            Tela.Esperar(() => processamento.CountProcessamentosRodando() == 0);
            // Waiting 200 ms on a condition that is never true gives any late callback time to run
            // before the check that none did.
            Tela.Esperar(() => false, 200);
            Assert.Equal(0, finalizados);
            Assert.True(grid.Visible);
            Assert.Equal(0, paineis());
        }

        /// <summary>
        /// Counts panels by name, so a duplicate or leftover panel shows up in the count.
        /// </summary>
        int paineis() => tela.Controls.Cast<Control>().Count(c => c.Name == "panelSegundoPlano");

        [Fact]
        public void NovaConsultaNoMesmoGridTiraOPainelDaCancelada()
        {
            var liberarVelha = new ManualResetEvent(false);
            var liberarNova = new ManualResetEvent(false);
            // Starting a second query on the same grid cancels the first. When the old one is
            // released, it ends without removing the panel the new one still uses, so one panel
            // stays and the grid stays hidden.
            processamento.iniciarProcessamento(grid, () => { liberarVelha.WaitOne(); return new List<object> { "velho" }; }, finalizar, fonte);
            processamento.iniciarProcessamento(grid, () => { liberarNova.WaitOne(); return new List<object> { "novo" }; }, finalizar, fonte);

            liberarVelha.Set();
            Tela.Esperar(() => processamento.CountProcessamentosRodando() == 1);
            Tela.Esperar(() => paineis() == 1, 500);
            Assert.Equal(1, paineis());
            Assert.False(grid.Visible);

            liberarNova.Set();
            // Only the new query's result reaches the source, and the handler runs once.
            Tela.Esperar(() => finalizados == 1);
            Assert.Equal(new object[] { "novo" }, fonte.List.Cast<object>());
            Assert.True(grid.Visible);
            Assert.Equal(0, paineis());
        }

        [Fact]
        public void CancelarTodosAlcancaOQueVemDepoisDeUmTerminado()
        {
            var outroGrid = new DataGridView();
            tela.Controls.Add(outroGrid);
            // The first run completes before the second starts; cancelling afterwards still stops
            // the second, so the count stays at one.
            processamento.iniciarProcessamento(grid, () => new List<object> { "a" }, finalizar, fonte);
            Tela.Esperar(() => finalizados == 1);
            var liberar = new ManualResetEvent(false);
            processamento.iniciarProcessamento(outroGrid, () => { liberar.WaitOne(); return new List<object> { "b" }; }, finalizar, new BindingSource());

            processamento.cancelarTodosProcessamentos();
            liberar.Set();
            Tela.Esperar(() => processamento.CountProcessamentosRodando() == 0);
            Tela.Esperar(() => false, 200);
            Assert.Equal(1, finalizados);
        }
    }
}
