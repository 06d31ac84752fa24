/*
 * Shows a modal date picker or date-and-time picker form, disposes it once closed, and returns the
 * chosen DateTime when the dialog ends with OK.
 */
using System;

namespace UtilitiesBriroVia.SelecionarData
{
    public class SelecionarData
    {
        public static DateTime dialogSelecinarData()
        {
            using (FormSelecionarData formSelecionarData = new FormSelecionarData())
            {
                if(formSelecionarData.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return formSelecionarData.DateTimeSelecionado;
                }
            }

            // Any other dialog result, such as Cancel or closing the window, yields
            // DateTime.MinValue, so callers must test for that value.
            return DateTime.MinValue;

        }

        public static DateTime dialogSelecionarDataHora()
        {
            using (FormSelecionarDataHora formSelecionarData = new FormSelecionarDataHora())
            {
                if (formSelecionarData.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return formSelecionarData.DateTimeSelecionado;
                }
            }

            return DateTime.MinValue;

        }
    }
}
