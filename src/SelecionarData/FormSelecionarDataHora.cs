using System;
using System.Windows.Forms;

namespace UtilitiesBriroVia.SelecionarData
{
    public partial class FormSelecionarDataHora : Form
    {
        public DateTime DateTimeSelecionado { get; private set; }

        public FormSelecionarDataHora()
        {
            InitializeComponent();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // A data e a hora escolhidas no seletor.
            this.DateTimeSelecionado = this.dateTimePickerData.Value;
            this.DialogResult = DialogResult.OK;
        }
    }
}
