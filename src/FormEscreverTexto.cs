/*
 * Modal dialog that lets the user type or edit one text value, limited to a configurable number of
 * characters, optionally with a minimum and with or without line breaks. The constructors only
 * store settings, and some overloads also resize the form; FormEscreverTexto_Load then pushes the
 * title, limit and initial text into the controls. Every text change refreshes contadorCaracteres
 * and, when line breaks are not allowed, strips them. buttonOk_Click checks that counter against
 * the minimum, copies the text into texto and closes with DialogResult.OK; callers read the result
 * through getTexto.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace UtilitiesBriroVia
{
    public partial class FormEscreverTexto : Form
    {
        /// <summary>
        /// texto holds the initial text passed in and, after a successful OK, the confirmed text;
        /// null means the box starts empty.
        /// </summary>
        private string titulo, texto;
        /// <summary>
        /// Null means no minimum: the lifted comparison in buttonOk_Click is then false, so that
        /// check never blocks.
        /// </summary>
        private int? quantidadeCaracteresMinimo;
        /// <summary>
        /// contadorCaracteres is the box length after line breaks were stripped, refreshed on every
        /// TextChanged.
        /// </summary>
        private int quantidadeCaracteres, contadorCaracteres;
        /// <summary>
        /// Left false by the first three constructors, so those dialogs also strip line breaks.
        /// </summary>
        private bool permitirQuebraLinha;

        public FormEscreverTexto(string titulo, int quantidadeCaracteres)
        {
            this.titulo = titulo;
            this.quantidadeCaracteres = quantidadeCaracteres;

            InitializeComponent();
        }

        public FormEscreverTexto(string titulo, string texto, int quantidadeCaracteres) : this(titulo, quantidadeCaracteres)
        {
            this.texto = texto;
        }

        public FormEscreverTexto(string titulo, string texto, int quantidadeCaracteresMax, int? quantidadeCaracteresMin) : this(titulo, texto, quantidadeCaracteresMax)
        {
            this.quantidadeCaracteresMinimo = quantidadeCaracteresMin;
        }


        /// <summary>
        /// These overloads call InitializeComponent first because they set Height, Width and
        /// AcceptsReturn on controls it creates.
        /// </summary>
        public FormEscreverTexto(string titulo, int quantidadeCaracteres, int alturaFormulario, bool permitirQuebraLinha)
        {
            InitializeComponent();

            this.titulo = titulo;
            this.quantidadeCaracteres = quantidadeCaracteres;
            this.permitirQuebraLinha = permitirQuebraLinha;
            this.Height = alturaFormulario;
            // With AcceptsReturn false a multiline box does not insert a line break on a plain
            // Enter; pasted text can still carry them, which TextChanged handles.
            this.textBoxTexto.AcceptsReturn = false;
        }

        public FormEscreverTexto(string titulo, int quantidadeCaracteres, int alturaFormulario, int larguraFormulario, bool permitirQuebraLinha)
        {
            InitializeComponent();

            this.titulo = titulo;
            this.quantidadeCaracteres = quantidadeCaracteres;
            this.permitirQuebraLinha = permitirQuebraLinha;
            this.Height = alturaFormulario;
            this.Width = larguraFormulario;
            this.textBoxTexto.AcceptsReturn = false;
        }

        public FormEscreverTexto(string titulo, string texto, int quantidadeCaracteres, int alturaFormulario, bool permitirQuebraLinha)
        {
            InitializeComponent();
            this.titulo = titulo;
            this.texto = texto;
            this.quantidadeCaracteres = quantidadeCaracteres;
            this.permitirQuebraLinha = permitirQuebraLinha;
            this.Height = alturaFormulario;
            this.textBoxTexto.AcceptsReturn = false;
        }

        public FormEscreverTexto(string titulo, string texto, int quantidadeCaracteres, int alturaFormulario, int larguraFormulario, bool permitirQuebraLinha)
        {
            InitializeComponent();
            this.titulo = titulo;
            this.texto = texto;
            this.quantidadeCaracteres = quantidadeCaracteres;
            this.permitirQuebraLinha = permitirQuebraLinha;
            this.Height = alturaFormulario;
            this.Width = larguraFormulario;
            this.textBoxTexto.AcceptsReturn = false;
        }

        private void FormEscreverTexto_Load(object sender, EventArgs e)
        {
            this.Text = titulo;
            this.labelMaximoChar.Text = "caracteres de " + quantidadeCaracteres.ToString();

            // Overrides the designer limit of 255, so typing stops at quantidadeCaracteres.
            this.textBoxTexto.MaxLength = quantidadeCaracteres;

            if (this.texto != null)
            {
                // Assigning Text raises TextChanged, which sets the counter and strips line breaks
                // from the initial text.
                this.textBoxTexto.Text = texto;
                // Puts the caret at the start with nothing selected, so typing does not replace
                // the loaded text.
                this.textBoxTexto.Select(0, 0);
            }
        }

        private void textBoxTexto_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!permitirQuebraLinha)
                {
                    // Example: ab, CR LF, cd becomes abcd and the counter then shows 4.
                    this.textBoxTexto.Text = this.textBoxTexto.Text.Replace("\r", string.Empty);
                    this.textBoxTexto.Text = this.textBoxTexto.Text.Replace("\n", string.Empty);
                    this.textBoxTexto.Text = this.textBoxTexto.Text.Replace("\r\n", string.Empty);
                }

                this.contadorCaracteres = this.textBoxTexto.Text.Length;
                this.labelContador.Text = contadorCaracteres.ToString();
            }
            catch (Exception ex)
            {
                Utilitarios.mensagemErro("Erro ao validar texto: " + ex.Message);
            }
        }

        /// <summary>
        /// Retorna o texto digitado
        /// </summary>
        /// <returns></returns>
        public string getTexto()
        {
            // Returns the constructor text, or null, if the dialog was cancelled, since texto only
            // changes on a successful OK.
            return this.texto;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Example: with a minimum of 3 and ab typed, the counter is 2, the warning is
                // shown and the dialog stays open.
                if (this.contadorCaracteres < this.quantidadeCaracteresMinimo)
                {

                    Utilitarios.mensagemExclamacao(string.Format("Digite pelo menos {0} caracteres!", this.quantidadeCaracteresMinimo), false);
                    return;
                }

                if (!permitirQuebraLinha)
                {
                    this.textBoxTexto.Text = this.textBoxTexto.Text.Replace("\r", string.Empty);
                    this.textBoxTexto.Text = this.textBoxTexto.Text.Replace("\n", string.Empty);
                    this.textBoxTexto.Text = this.textBoxTexto.Text.Replace("\r\n", string.Empty);
                }

                // An empty box returns without a message and leaves the dialog open; the user can
                // still leave through Cancelar, whose DialogResult is Cancel.
                if (this.contadorCaracteres > 0)
                {
                    this.texto = this.textBoxTexto.Text;
                }
                else
                {
                    return;
                }

                // Setting DialogResult on a modally shown form closes it and returns OK to the
                // caller.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            catch (Exception ex)
            {
                Utilitarios.mensagemErro("Erro ao confirmar o texto digitado: " + ex.Message);
            }
        }

        private void TextBoxTexto_KeyDown(object sender, KeyEventArgs e)
        {
            // When line breaks are not allowed, Enter is handed to Utilitarios.focarProximoControl
            // with the box and the form instead of editing the text.
            if (e.KeyCode == Keys.Return && !permitirQuebraLinha)
            {
                Utilitarios.focarProximoControl(sender, this);
            }
        }
    }
}
