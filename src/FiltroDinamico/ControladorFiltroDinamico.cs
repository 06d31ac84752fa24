/*
 * Hosts one dynamic filter form inside a panel on a parent form and pushes a linked control down
 * so the two stack vertically. abrirFiltroDinamico keeps the parent, the linked control, its
 * starting height and the gap in static fields, so only one filter is active at a time. Later size
 * changes of the filter form go through FormFiltroDinamico_SizeChanged to
 * redimencionarControlVinculado, which re-lays the linked control from that saved state. The other
 * public members forward to the form built by the latest open call, so they must run after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace UtilitiesBriroVia.FiltroDinamico
{
    public class ControladorFiltroDinamico
    {
        public delegate void EventoPesquisar_Click(String filtro);
        /// <summary>
        /// Gap between the filter panel and the linked control; each open sets it to the linked
        /// control's X offset, so the gap matches that control's left margin.
        /// </summary>
        private static int distanciaGrid = 7;
        /// <summary>
        /// The linked control's height when the filter opened; resizes subtract from this saved
        /// value, so repeated resizes do not add up.
        /// </summary>
        private static int alturaInicialControl;

        private static Panel painel;
        private static FormFiltroDinamico formFiltroDinamico;
        private static Form formPai;
        private static Control controlVinculado;

        /// <summary>
        /// Abre e insere o controle de Filtro Dinâmico no formulário indicado.
        /// </summary>
        /// <param name="formPai">Formulário requerente.</param>
        /// <param name="listaParametrosFiltro">Lista com os filtros disponíveis (a partir do segundo item, serão ordenados por ordem alfabética do nome fantasia).</param>
        /// <param name="eventoPesquisar_Click">Evento que será disparado no click do botão pesquisar do Filtro Dinâmico.</param>
        public static void abrirFiltroDinamico(Form formPai, ref Control controlVinculado,  List<ParametroFiltro> listaParametrosFiltro, EventoPesquisar_Click eventoPesquisar_Click)
        {
            try
            {
                if (listaParametrosFiltro == null || listaParametrosFiltro.Count <= 0)
                {
                    throw new Exception("A lista de parametros de filtro deve conter ao menos um item.");
                }

                bool existeFiltro = false;
                // Reference check against the panel from the last open; if that panel is still on
                // this form, the call does nothing and no second filter is added.
                foreach (Control item in formPai.Controls)
                {
                    if (item == painel)
                    {
                        existeFiltro = true;
                        break;
                    }
                }

                if (!existeFiltro)
                {
                    // The previous filter form is closed only when a new one replaces it.
                    if (formFiltroDinamico!=null)
                    {
                        formFiltroDinamico.Close();
                    }


                    // Without a linked control, a zero-sized placeholder at the origin is created
                    // and returned to the caller through ref, so the layout code below still has a
                    // control to move.
                    if (controlVinculado==null)
                    {
                        controlVinculado = new Control();
                        controlVinculado.Location = new System.Drawing.Point(0, 0);
                        controlVinculado.Size = new System.Drawing.Size(0, 0);
                    }

                    ControladorFiltroDinamico.formPai = formPai;
                    ControladorFiltroDinamico.controlVinculado = controlVinculado;
                    ControladorFiltroDinamico.alturaInicialControl = controlVinculado.Height;

                    painel = new Panel();
                    painel.Name = "painelFiltroDinamico";
                    painel.Size = new System.Drawing.Size(50, 50);
                    painel.Location = new System.Drawing.Point(0, controlVinculado.Location.Y);
                    painel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    painel.TabIndex = 0;

                    ControladorFiltroDinamico.distanciaGrid = controlVinculado.Location.X;

                    // Sorts by NomeFantasia from index 1 only, so the first parameter keeps its
                    // place; with a single item the range is empty and nothing moves.
                    listaParametrosFiltro.Sort(1, listaParametrosFiltro.Count - 1, Comparer<ParametroFiltro>.Create((ParametroFiltro p1, ParametroFiltro p2) => p1.NomeFantasia.CompareTo(p2.NomeFantasia)));
                    formFiltroDinamico = new FormFiltroDinamico(listaParametrosFiltro, eventoPesquisar_Click);
                    // A Form has to be non-top-level before it can be placed inside another
                    // control.
                    formFiltroDinamico.TopLevel = false;
                    formFiltroDinamico.FormBorderStyle = FormBorderStyle.None;
                    formFiltroDinamico.Dock = DockStyle.Fill;
                    formFiltroDinamico.SizeChanged += FormFiltroDinamico_SizeChanged;

                    int width = controlVinculado.Width;
                    int height = formFiltroDinamico.Height;
                    painel.Size = new System.Drawing.Size(width,height);
                    int locationX = controlVinculado.Location.X;
                    painel.Location = new System.Drawing.Point(locationX, painel.Location.Y);

                    redimencionarControlVinculado();

                    formFiltroDinamico.Show();
                    painel.Controls.Add(formFiltroDinamico);
                    Utilitarios.colorirControls(Utilitarios.corComContraste(formPai.BackColor), painel);
                    formPai.Controls.Add(painel);
                }
            }
            catch (Exception exc)
            {
                // Any failure, including the empty-list check, is rethrown with a prefixed message
                // and the original kept as InnerException.
                throw new Exception("Erro ao abri filtro dinâmico: "+exc.Message, exc);
            }
        }

        private static void FormFiltroDinamico_SizeChanged(object sender, EventArgs e)
        {
            // Acts only when the heights differ: the panel is kept as tall as the filter form,
            // then the linked control is moved.
            if (formFiltroDinamico.Height != painel.Height)
            {
                int height = formFiltroDinamico.Height;
                painel.Size = new System.Drawing.Size(painel.Width, height);
                redimencionarControlVinculado();
            }
        }

        /// <summary>
        /// Example: linked control at X 7 and Y 40 with height 300 (gap 7) and filter height 80
        /// gives new Y 80+7+40 = 127 and height 300-80-7 = 213, so its bottom edge stays at 340.
        /// </summary>
        private static void redimencionarControlVinculado()
        {
            int locationYControlVinculado = formFiltroDinamico.Height + ControladorFiltroDinamico.distanciaGrid + painel.Location.Y;
            controlVinculado.Height = alturaInicialControl - formFiltroDinamico.Height - ControladorFiltroDinamico.distanciaGrid;
            controlVinculado.Location = new System.Drawing.Point(controlVinculado.Location.X, locationYControlVinculado);
        }

        public static void pesquisar()
        {
            formFiltroDinamico.pesquisar();
        }

        public static void limparFiltros()
        {
            formFiltroDinamico.limparFiltros();
        }

        public static String montarFiltro()
        {
            return formFiltroDinamico.montarFiltro();
        }

        public static List<ParametroFiltro> ListaParametros
        {
            get
            {
                return formFiltroDinamico.ListaParametros;
            }
        }

        public static void adicionarFiltro(ParametroFiltro filtro, String operacao, String valor)
        {
            formFiltroDinamico.adicionarFiltro(filtro,operacao,valor);
        }
    }
}
