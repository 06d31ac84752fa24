using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace UtilitiesBriroVia
{
    /// <summary>
    /// Conversões, tratamento de exceções, mensagens e ajudas de tela usadas por toda a biblioteca.
    /// </summary>
    public static class Utilitarios
    {
        public enum PermiteNumero
        {
            NEGATIVO
        }

        #region Conversões

        /// <summary>
        /// Parte inteira de um número ou de um texto numérico; 0 para nulo ou texto que não é número.
        /// </summary>
        public static int ToInt(object valor)
        {
            return (int)ToDecimal(valor);
        }

        /// <summary>
        /// Valor decimal de um número ou de um texto numérico na cultura atual; 0 para nulo ou texto
        /// que não é número.
        /// </summary>
        public static decimal ToDecimal(object valor)
        {
            return decimal.TryParse(Convert.ToString(valor, CultureInfo.CurrentCulture), NumberStyles.Any, CultureInfo.CurrentCulture, out decimal numero) ? numero : 0;
        }

        #endregion

        #region Exceções

        public static Exception lancarExcecao(Exception excecao)
        {
            return lancarExcecao(excecao, null);
        }

        /// <summary>
        /// Devolve a exceção que o chamador lança: a própria exceção quando é uma ExceptionAmigavel ou
        /// quando não há origem; senão uma nova, com a origem antes da mensagem e a original como
        /// InnerException.
        /// </summary>
        public static Exception lancarExcecao(Exception excecao, string origem)
        {
            if (excecao is ExceptionAmigavel || string.IsNullOrEmpty(origem))
            {
                return excecao;
            }
            return new Exception(origem + ": " + excecao.Message, excecao);
        }

        public static Exception lancarExcecaoInnerException(Exception excecao)
        {
            return lancarExcecaoInnerException(excecao, null);
        }

        /// <summary>
        /// O mesmo que lancarExcecao, aplicado à exceção mais interna, que traz a causa real.
        /// </summary>
        public static Exception lancarExcecaoInnerException(Exception excecao, string origem)
        {
            while (excecao.InnerException != null)
            {
                excecao = excecao.InnerException;
            }
            return lancarExcecao(excecao, origem);
        }

        #endregion

        #region Mensagens

        public static void mensagemErro(string mensagem)
        {
            MessageBox.Show(mensagem, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <param name="isSobreTodasJanelas">Mostra a mensagem à frente de todas as janelas.</param>
        public static void mensagemExclamacao(string mensagem, bool isSobreTodasJanelas)
        {
            MessageBox.Show(mensagem, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1,
                isSobreTodasJanelas ? MessageBoxOptions.DefaultDesktopOnly : 0);
        }

        public static void mensagemInformacao(string mensagem, string titulo)
        {
            MessageBox.Show(mensagem, titulo, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion

        #region Telas

        /// <summary>
        /// Pinta o controle e, recursivamente, seus contêineres e rótulos; campos e botões mantêm
        /// as suas cores.
        /// </summary>
        public static void colorirControls(Color cor, Control control)
        {
            control.BackColor = cor;
            foreach (Control filho in control.Controls)
            {
                if (filho is Label || filho is Panel || filho is GroupBox || filho is ContainerControl)
                {
                    colorirControls(cor, filho);
                }
            }
        }

        /// <summary>
        /// Uma cor que se destaca sobre a cor dada: mais escura para uma cor clara, mais clara para
        /// uma cor escura.
        /// </summary>
        public static Color corComContraste(Color cor)
        {
            if (cor.GetBrightness() >= 0.5f)
            {
                return Color.FromArgb(cor.A, cor.R * 85 / 100, cor.G * 85 / 100, cor.B * 85 / 100);
            }
            return Color.FromArgb(cor.A, cor.R + (255 - cor.R) / 4, cor.G + (255 - cor.G) / 4, cor.B + (255 - cor.B) / 4);
        }

        /// <param name="isLimparInvalido">Apaga o texto inválido da caixa além de avisar.</param>
        public static void eventoVerificarNumInt(object sender, ToolTip toolTip, PermiteNumero permite, bool isLimparInvalido)
        {
            string padrao = permite == PermiteNumero.NEGATIVO ? @"^-?[0-9]+$" : @"^[0-9]+$";
            verificarNumero((TextBox)sender, toolTip, texto => Regex.IsMatch(texto, padrao), "Digite apenas números inteiros!", isLimparInvalido);
        }

        public static void eventoVerificarNumDouble(object sender, ToolTip toolTip, bool isPermiteNegativo, bool isPermiteDecimal)
        {
            NumberStyles estilo = (isPermiteNegativo ? NumberStyles.AllowLeadingSign : NumberStyles.None) | (isPermiteDecimal ? NumberStyles.AllowDecimalPoint : NumberStyles.None);
            verificarNumero((TextBox)sender, toolTip, texto => decimal.TryParse(texto, estilo, CultureInfo.CurrentCulture, out decimal numero), "Digite apenas números!", false);
        }

        /// <summary>
        /// Mostra o aviso na caixa quando o texto não é um número válido e o esconde quando o texto é
        /// válido ou vazio.
        /// </summary>
        private static void verificarNumero(TextBox caixa, ToolTip toolTip, Func<string, bool> isValido, string mensagem, bool isLimparInvalido)
        {
            if (caixa.Text == string.Empty || isValido(caixa.Text))
            {
                toolTip.SetToolTip(caixa, null);
                toolTip.Hide(caixa);
                return;
            }
            if (isLimparInvalido)
            {
                caixa.Clear();
            }
            toolTip.SetToolTip(caixa, mensagem);
            toolTip.Show(mensagem, caixa, 0, caixa.Height);
        }

        public static void focarProximoControl(object sender, Form form)
        {
            form.SelectNextControl((Control)sender, true, true, true, true);
        }

        #endregion
    }
}
