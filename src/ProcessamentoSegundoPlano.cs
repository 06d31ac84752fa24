using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace UtilitiesBriroVia
{
    /// <summary>
    /// Runs one query per grid on a BackgroundWorker, showing a marquee bar in a panel over the
    /// grid's area until it ends. It must be called from the UI thread that owns the grids.
    /// </summary>
    public class ProcessamentoSegundoPlano
    {
        /// <summary>
        /// Links one worker to its grid, panel, query, callback and BindingSource. The worker
        /// instance is the key used to find it.
        /// </summary>
        private class DadosProcessamento
        {
            public BackgroundWorker BackgroundWorker { get; set; }
            public DataGridView DataGridView { get; set; }
            public Panel PainelProgresso { get; set; }
            public MetodoConsultar_SegundoPlano MetodoConsultar { get; set; }
            public MetodoFinalizar_SegundoPlano MetodoFinalizar { get; set; }
            public BindingSource BindingSourceConsulta { get; set; }
            public object ParametroMetodoConsultar { get; set; }
            public MetodoConsultarComParametro_SegundoPlano MetodoConsultarComParametro { get; set; }
        }

        #region Delegates dos métodos
        /// <summary>
        /// Runs on the worker thread, so it must not touch controls.
        /// </summary>
        public delegate List<object> MetodoConsultar_SegundoPlano();
        public delegate List<object> MetodoConsultarComParametro_SegundoPlano(object parametro);
        /// <summary>
        /// Called on the completion thread after the BindingSource has been filled and the grid
        /// shown, and only when the run was neither cancelled nor failed.
        /// </summary>
        public delegate void MetodoFinalizar_SegundoPlano(object sender, RunWorkerCompletedEventArgs e);
        #endregion

        private List<DadosProcessamento> listaDadosProcessamento;

        public ProcessamentoSegundoPlano()
        {
            listaDadosProcessamento = new List<DadosProcessamento>();
        }

        #region Métodos públicos

        /// <summary>
        /// Método que inicia a execução do processamento passado como parâmetro em segundo plano, colocando uma barra
        /// de progresso no lugar do DataGridView passado como parâmetro.
        /// </summary>
        /// <param name="dataGridView">DataGridView que terá a barra de processamento ocupando seu lugar enquanto o método roda.</param>
        public void iniciarProcessamento(DataGridView dataGridView)
        {
            this.iniciarProcessamento(dataGridView, null, null, null);
        }

        /// <summary>
        /// Método que inicia a execução do processamento passado como parâmetro em segundo plano, colocando uma barra
        /// de progresso no lugar do DataGridView passado como parâmetro.
        /// </summary>
        /// <param name="dataGridView">DataGridView que terá a barra de processamento ocupando seu lugar enquanto o método roda.</param>
        /// <param name="metodoConsultar">Método que será executado em segundo plano e terá sua execução controlada por este objeto.</param>
        public void iniciarProcessamento(DataGridView dataGridView, MetodoConsultar_SegundoPlano metodoConsultar)
        {
            this.iniciarProcessamento(dataGridView, metodoConsultar, null, null);
        }

        /// <summary>
        /// Método que inicia a execução do processamento passado como parâmetro em segundo plano, colocando uma barra
        /// de progresso no lugar do DataGridView passado como parâmetro.
        /// </summary>
        /// <param name="dataGridView">DataGridView que terá a barra de processamento ocupando seu lugar enquanto o método roda.</param>
        /// <param name="metodoConsultar">Método que será executado em segundo plano e terá sua execução controlada por este objeto.</param>
        /// <param name="bindingSourceConsulta">BindingSource responsável por trazer os dados da consulta em segundo plano.</param>
        public void iniciarProcessamento(DataGridView dataGridView, MetodoConsultar_SegundoPlano metodoConsultar, BindingSource bindingSourceConsulta)
        {
            this.iniciarProcessamento(dataGridView, metodoConsultar, null, bindingSourceConsulta);
        }

        /// <summary>
        /// Método que inicia a execução do processamento passado como parâmetro em segundo plano, colocando uma barra
        /// de progresso no lugar do DataGridView passado como parâmetro.
        /// </summary>
        /// <param name="dataGridView">DataGridView que terá a barra de processamento ocupando seu lugar enquanto o método roda.</param>
        /// <param name="metodoConsultar">Método que será executado em segundo plano e terá sua execução controlada por este objeto.</param>
        /// <param name="metodoFinalizar">Método que será executado em segundo plano depois que o método de consulta
        /// terminar sua execução. Sua principal utilidade é tratar os dados da consulta e controlar a exibição tanto 
        /// do DataGridView inicial quanto da barra de progresso colocada no lugar do DataGridView.</param>
        /// <param name="bindingSourceConsulta">BindingSource responsável por trazer os dados da consulta em segundo plano.</param>
        public void iniciarProcessamento(DataGridView dataGridView, MetodoConsultar_SegundoPlano metodoConsultar, MetodoFinalizar_SegundoPlano metodoFinalizar, BindingSource bindingSourceConsulta)
        {
            this.iniciarProcessamento(dataGridView, metodoConsultar, metodoFinalizar, bindingSourceConsulta, null, null);
        }

        /// <summary>
        /// Método que inicia a execução do processamento passado como parâmetro em segundo plano, colocando uma barra
        /// de progresso no lugar do DataGridView passado como parâmetro.
        /// </summary>
        /// <param name="dataGridView">DataGridView que terá a barra de processamento ocupando seu lugar enquanto o método roda.</param>
        /// <param name="metodoConsultarComParametro">Método que será executado em segundo plano e terá sua execução controlada por este objeto.
        /// Este método tem um parâmetro que deve ser passado em 'parametroMetodoConsultar'.</param>
        /// <param name="parametroMetodoConsultar">Parâmetro passado para o método de consulta passado em 'metodoConsultarComParametro'.</param>
        /// <param name="metodoFinalizar">Método que será executado em segundo plano depois que o método de consulta
        /// terminar sua execução. Sua principal utilidade é tratar os dados da consulta e controlar a exibição tanto 
        /// do DataGridView inicial quanto da barra de progresso colocada no lugar do DataGridView.</param>
        /// <param name="bindingSourceConsulta">BindingSource responsável por trazer os dados da consulta em segundo plano.</param>
        public void iniciarProcessamento(DataGridView dataGridView, MetodoConsultarComParametro_SegundoPlano metodoConsultarComParametro, object parametroMetodoConsultar, MetodoFinalizar_SegundoPlano metodoFinalizar, BindingSource bindingSourceConsulta)
        {
            this.iniciarProcessamento(dataGridView, null, metodoFinalizar, bindingSourceConsulta, metodoConsultarComParametro, parametroMetodoConsultar);
        }
        #endregion

        #region Métodos privados

        /// <summary>
        /// Método que inicia a execução do processamento passado como parâmetro em segundo plano, colocando uma barra
        /// de progresso no lugar do DataGridView passado como parâmetro.
        /// </summary>
        /// <param name="dataGridView">DataGridView que terá a barra de processamento ocupando seu lugar enquanto o método roda.</param>
        private void iniciarProcessamento(DataGridView dataGridView, MetodoConsultar_SegundoPlano metodoConsultar, MetodoFinalizar_SegundoPlano metodoFinalizar,
            BindingSource bindingSourceConsulta, MetodoConsultarComParametro_SegundoPlano metodoConsultarComParametro, object parametroMetodoConsultar)
        {
            Panel painelCarregando = null;

            try
            {
                // Cancela processamentos efetuados neste DataGridView anteriormente
                this.cancelarProcessamento(dataGridView);

                // Define que o DataGridView não deve ser exibido no momento, pois a barra de progresso ficará em seu lugar
                if (dataGridView != null)
                {
                    dataGridView.Visible = false;
                    // Clears the current cell before the data source is replaced under the grid.
                    dataGridView.CurrentCell = null;
                }

                // Only one of the two query forms may be set. DoWork would run metodoConsultar and
                // ignore the one with a parameter.
                if (metodoConsultar != null && metodoConsultarComParametro != null)
                {
                    throw new Exception("Não é possível utilizar o 'metodoConsultar' e 'metodoConsultarComParametro' simuntaneamente " +
                        "tempo, um dos dois deve ser nulo.");
                }

                // Inicializa a barra de processamento e o BackgroundWorker
                BackgroundWorker backgroundWorker = criarBackgroundWorker();
                if (dataGridView != null)
                {
                    ProgressBar progressBar = criarProgressBar(dataGridView);
                    painelCarregando = criarPainel(dataGridView);

                    // Adiciona a barra de processamento no painel de carregamento e o painel de carregamento na tela
                    painelCarregando.Controls.Add(progressBar);
                    // The panel goes into the grid's parent with the grid's size and location, so
                    // it covers the grid's area. A grid with no parent fails here, and the catch
                    // below handles it.
                    dataGridView.Parent.Controls.Add(painelCarregando);
                    progressBar.BringToFront();

                    // Redesenha o controle para mostrar a barra de progresso
                    dataGridView.Parent.Refresh();
                }

                // Inicializa os dados necessários para o processamento em segundo plano
                DadosProcessamento dadosProcessamento = new DadosProcessamento()
                {
                    BackgroundWorker = backgroundWorker,
                    DataGridView = dataGridView,
                    PainelProgresso = painelCarregando,
                    MetodoConsultar = metodoConsultar,
                    MetodoFinalizar = metodoFinalizar,
                    BindingSourceConsulta = bindingSourceConsulta,
                    // No caso de o método de consulta utilizar parâmetros, estes são necessários no processamento em segundo plano, por isso
                    // são definidos nos dados de processamento
                    ParametroMetodoConsultar = parametroMetodoConsultar,
                    MetodoConsultarComParametro = metodoConsultarComParametro
                };
                // This must happen before RunWorkerAsync, since the completion handler finds its
                // data by searching this list for the worker.
                listaDadosProcessamento.Add(dadosProcessamento);

                // Inicia o carregamento da consulta em segundo plano
                // DoWork gets its data as the argument, so the worker thread never reads this list.
                backgroundWorker.RunWorkerAsync(dadosProcessamento);
            }
            catch (Exception ex)
            {
                // Removes the panel if it was already added, so a failed start leaves no empty
                // progress panel over the grid.
                if (painelCarregando != null)
                {
                    if (dataGridView.Parent?.Controls.Contains(painelCarregando) ?? false)
                    {
                        dataGridView.Parent.Controls.Remove(painelCarregando);
                    }
                }
                throw Utilitarios.lancarExcecao(ex);
            }
        }

        /// <summary>
        /// Handles a finished run. Every error, including the query's own error, ends up in a
        /// message, so nothing is thrown to the caller.
        /// </summary>
        private void finalizarProcessamento(BackgroundWorker backgroundWorker, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Reading Result on a cancelled run would throw, so nothing in this block runs
                // when Cancelled is true; such a run goes to the else below.
                if (e?.Cancelled == false)
                {
                    DadosProcessamento dadosProcessamento = getDadosBackgroundWorker(backgroundWorker);
                    if (dadosProcessamento == null)
                    {
                        throw new Exception("Não foi possível encontrar os dados do processamento.");
                    }

                    if (dadosProcessamento.BindingSourceConsulta != null)
                    {
                        // The Error test must come before reading Result, because reading Result
                        // on a worker that ended with an error rethrows that error. A query that
                        // returned null also sets DataSource to null.
                        if ((e?.Error == null) && (e?.Result != null))
                        {
                            // Define o resultado do processamento em segundo plano como a fonte de dados do BindingSource passado
                            // como parâmetro inicialmente
                            dadosProcessamento.BindingSourceConsulta.DataSource = e.Result;
                        }
                        else
                        {
                            // Algum erro ocorreu, a fonte de dados recebe null
                            dadosProcessamento.BindingSourceConsulta.DataSource = null;
                        }
                    }

                    // Redefine a visibilidade dos controles de acordo com o término do método
                    if (dadosProcessamento.DataGridView != null)
                    {
                        dadosProcessamento.DataGridView.Visible = true;
                    }
                    if (dadosProcessamento.PainelProgresso != null)
                    {
                        dadosProcessamento.PainelProgresso.Visible = false;
                    }

                    //  Remove o painel do controle pai para não haver sobreposição de controles no futuro
                    if (dadosProcessamento.DataGridView?.Parent != null)
                    {
                        dadosProcessamento.DataGridView.Parent.Controls.Remove(dadosProcessamento.PainelProgresso);
                    }

                    // Se houve algum erro no processamento, ele deverá ser lançado
                    if (e?.Error != null)
                    {
                        throw e?.Error;
                    }

                    // Se foi passado um método para o 'MetodoFinalizar_SegundoPlano', ele será chamado aqui
                    dadosProcessamento?.MetodoFinalizar?.Invoke(backgroundWorker, e);
                }
                else
                {
                    // A cancelled run still takes its own panel away. The grid is shown again unless
                    // a newer run on it is going, which keeps it hidden behind its own panel.
                    DadosProcessamento dadosCancelado = getDadosBackgroundWorker(backgroundWorker);
                    dadosCancelado?.PainelProgresso?.Parent?.Controls.Remove(dadosCancelado.PainelProgresso);
                    if (dadosCancelado?.DataGridView != null && !listaDadosProcessamento.Any(row => row.DataGridView == dadosCancelado.DataGridView && row.BackgroundWorker.IsBusy && !row.BackgroundWorker.CancellationPending))
                    {
                        dadosCancelado.DataGridView.Visible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilitarios.mensagemErro("Erro ao finalizar o processamento da consulta: " + ex.Message);
            }
        }

        private DadosProcessamento getDadosBackgroundWorker(BackgroundWorker backgroundWorker)
        {
            try
            {
                return listaDadosProcessamento.FirstOrDefault(row => row.BackgroundWorker == backgroundWorker);
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, "Erro no getDadosBackgroundWorker");
            }
        }

        /// <summary>
        /// Cancela o processamento no DataGridView passado como parâmetro através da propriedade que faz o BackgroundWorker 
        /// em execução saber que o cancelamento foi solicitado.
        /// </summary>
        /// <param name="dataGridView">DataGridView que terá o processamento cancelado.</param>
        private void cancelarProcessamento(DataGridView dataGridView)
        {
            try
            {
                if (dataGridView != null)
                {
                    // Solicita o cancelamento dos processamentos do DataGridView passado como parâmetro
                    foreach (DadosProcessamento dadosProcessamento in listaDadosProcessamento.FindAll(row => (row.DataGridView == dataGridView) && !row.BackgroundWorker.CancellationPending))
                    {
                        dadosProcessamento.BackgroundWorker.CancelAsync();
                    }

                    // Retira da lista todos os processamentos que já foram cancelados
                    listaDadosProcessamento.RemoveAll(row => (row.DataGridView == dataGridView) && !row.BackgroundWorker.IsBusy);
                }
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex);
            }
        }
        #endregion

        #region Métodos auxiliares públicos

        public void cancelarTodosProcessamentos()
        {
            try
            {
                // A copy of the list is walked because cancelarProcessamento can remove entries
                // from this list, so every entry is visited once.
                foreach (DadosProcessamento dadosProcessamento in listaDadosProcessamento.ToList())
                {
                    if(dadosProcessamento.DataGridView != null)
                    {
                        cancelarProcessamento(dadosProcessamento.DataGridView);
                    }
                    else
                    {
                        // Entries without a grid cannot be found by grid, so their worker is
                        // cancelled directly.
                        dadosProcessamento.BackgroundWorker.CancelAsync();
                    }
                }
            }
            catch(Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex);
            }
        }

        /// <summary>
        /// Retorna a quantidade de threads do processamento rodando no instante atual de execução.
        /// </summary>
        public int CountProcessamentosRodando()
        {
            // Entries for workers that have finished may still be in the list, so only busy
            // workers are counted.
            return listaDadosProcessamento.Count(processo => processo.BackgroundWorker?.IsBusy == true);
        }

        #endregion

        #region Métodos auxiliares privados

        /// <summary>
        /// Cria a barra de progresso que será exibida no lugar do DataGridView durante o processamento.
        /// </summary>
        private ProgressBar criarProgressBar(DataGridView dataGridView)
        {
            try
            {
                // Margin kept on each side of the bar. A 500 x 300 grid gives a bar 420 wide at x
                // = 40 and y = 150 - 11 = 139, since 23 / 2 is 11 in integer division.
                int margemLateral = 40;

                ProgressBar progressBar = new ProgressBar();
                progressBar.Visible = true;
                // With only left and right anchors, the bar stretches with the panel's width and
                // is not pinned to the top or bottom.
                progressBar.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                progressBar.Size = new System.Drawing.Size(dataGridView.Width - margemLateral * 2, 23);
                progressBar.Style = ProgressBarStyle.Marquee;
                progressBar.MarqueeAnimationSpeed = 20;
                progressBar.Location = new System.Drawing.Point(margemLateral, (dataGridView.Height / 2) - (progressBar.Height / 2));
                progressBar.Name = "progressBarSegundoPlano";
                return progressBar;
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex);
            }

        }

        private Panel criarPainel(DataGridView dataGridView)
        {
            try
            {
                // All four anchors make the panel resize with the parent, the same as a grid that
                // fills its area.
                return new Panel()
                {
                    Visible = true,
                    Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top),
                    Size = dataGridView.Size,
                    Location = dataGridView.Location,
                    BorderStyle = BorderStyle.FixedSingle,
                    Name = "panelSegundoPlano"
                };
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex);
            }
        }

        /// <summary>
        /// Cria o BackgroundWorker padrão da classe
        /// </summary>
        private BackgroundWorker criarBackgroundWorker()
        {
            try
            {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                // CancelAsync throws InvalidOperationException unless this is true.
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.DoWork += BackgroundWorkerPadrao_DoWork;
                backgroundWorker.RunWorkerCompleted += BackgroundWorkerPadrao_RunWorkerCompleted;
                return backgroundWorker;
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex);
            }
        }

        private void BackgroundWorkerPadrao_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker backgroundWorker = (BackgroundWorker)sender;
            // The data comes as the argument of RunWorkerAsync, not from the shared list, which the
            // UI thread may be changing meanwhile.
            DadosProcessamento dadosProcessamento = (DadosProcessamento)e.Argument;

            // With no query method given, this empty list becomes the result, so the BindingSource
            // gets an empty list instead of null.
            List<object> resultado = new List<object>();

            // Caso tenha sido passado um método para o 'metodoConsultar', ele será um método não parametrizado
            if (dadosProcessamento?.MetodoConsultar != null)
            {
                resultado = dadosProcessamento?.MetodoConsultar?.Invoke();
            }
            // Se foi passado um 'metodoConsultarComParametro', este será um método com parâmetro
            else if (dadosProcessamento?.MetodoConsultarComParametro != null)
            {
                resultado = dadosProcessamento?.MetodoConsultarComParametro?.Invoke(dadosProcessamento.ParametroMetodoConsultar);
            }

            // Processamento cancelado, a thread é cancelada
            if (backgroundWorker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            e.Result = resultado;
        }

        private void BackgroundWorkerPadrao_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                finalizarProcessamento((BackgroundWorker)sender, e);
            }
            catch (Exception ex)
            {
                // Last catch on the UI thread, so an error here shows a message and does not end
                // the application.
                Utilitarios.mensagemErro("Erro ao carregar consulta: " + ex.Message);
            }
        }
        #endregion
    }
}
