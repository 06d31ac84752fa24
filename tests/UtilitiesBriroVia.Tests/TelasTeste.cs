/*
 * Tests the text-entry dialog and the date-picker dialogs by scripting them. Tela.Responder
 * registers an action that runs against the dialog once it is shown, setting control text or
 * clicking buttons by name. Meanwhile the test blocks in ShowDialog, then checks the dialog result
 * and the value returned.
 */
using System;
using System.Windows.Forms;
using UtilitiesBriroVia.SelecionarData;
using Xunit;

namespace UtilitiesBriroVia.Tests
{
    public class TelasTeste
    {
        /// <summary>
        /// Finds a button by its control name and clicks it.
        /// </summary>
        static void clicar(Form tela, string botao) => ((Button)tela.Controls[botao]).PerformClick();

        [Fact]
        public void EscreverTextoExigeOMinimoETiraQuebras()
        {
            // The arguments are a title, the initial text "ab", a maximum of 20 and a minimum of
            // 3; the initial text can be read before the dialog is shown.
            var dialogo = new FormEscreverTexto("Observação", "ab", 20, 3);
            Assert.Equal("ab", dialogo.getTexto());
            using (var caixas = new Tela.Caixas())
            {
                Tela.Responder(tela =>
                {
                    Assert.Equal("caracteres de 20", tela.Controls["labelMaximoChar"].Text);
                    // OK with only two characters shows a warning and keeps the dialog open. After
                    // text with a line break is typed, the counter reads 6, so the break is not
                    // counted, and OK then closes the dialog with the break removed.
                    clicar(tela, "buttonOk");
                    Tela.Esperar(() => caixas.Count == 1);
                    tela.Controls["textBoxTexto"].Text = "abc\r\ndef";
                    Assert.Equal("6", tela.Controls["labelContador"].Text);
                    clicar(tela, "buttonOk");
                });
                Assert.Equal(DialogResult.OK, dialogo.ShowDialog());
                Assert.Equal(new[] { "Atenção: Digite pelo menos 3 caracteres!" }, caixas);
            }
            Assert.Equal("abcdef", dialogo.getTexto());
        }

        [Fact]
        public void EscreverTextoMantemQuebrasQuandoPermitido()
        {
            // The true flag keeps line breaks, and the assert below shows 300 becoming the dialog
            // height.
            var dialogo = new FormEscreverTexto("Observação", 50, 300, true);
            Tela.Responder(tela =>
            {
                tela.Controls["textBoxTexto"].Text = "linha 1\r\nlinha 2";
                clicar(tela, "buttonOk");
            });
            Assert.Equal(DialogResult.OK, dialogo.ShowDialog());
            Assert.Equal("linha 1\r\nlinha 2", dialogo.getTexto());
            Assert.Equal(300, dialogo.Height);
        }

        static void escolher(Form tela, DateTime valor, string botao)
        {
            ((DateTimePicker)tela.Controls["dateTimePickerData"]).Value = valor;
            clicar(tela, botao);
        }

        [Fact]
        public void SelecionarDataDevolveOEscolhidoOuMinValue()
        {
            var escolhido = new DateTime(2024, 2, 29, 14, 30, 0);
            Tela.Responder(tela => escolher(tela, escolhido, "buttonOk"));
            // The date-only dialog drops the time of day, while the date-time dialog returns the
            // value whole; Cancel makes both return DateTime.MinValue whatever was picked.
            Assert.Equal(escolhido.Date, SelecionarData.SelecionarData.dialogSelecinarData());
            Tela.Responder(tela => escolher(tela, escolhido, "buttonOk"));
            Assert.Equal(escolhido, SelecionarData.SelecionarData.dialogSelecionarDataHora());

            Tela.Responder(tela => escolher(tela, escolhido, "buttonCancelar"));
            Assert.Equal(DateTime.MinValue, SelecionarData.SelecionarData.dialogSelecinarData());
            Tela.Responder(tela => escolher(tela, escolhido, "buttonCancelar"));
            Assert.Equal(DateTime.MinValue, SelecionarData.SelecionarData.dialogSelecionarDataHora());
        }
    }
}
