using System;
using System.Windows.Forms;

namespace UtilitiesBriroVia.SelecionarData
{
    public partial class FormSelecionarData : Form
    {
        public DateTime DateTimeSelecionado { get; private set; }

        public FormSelecionarData()
        {
            InitializeComponent();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Apenas a data: a hora do seletor é descartada.
            this.DateTimeSelecionado = this.dateTimePickerData.Value.Date;
            this.DialogResult = DialogResult.OK;
        }
    }
}
