namespace UtilitiesBriroVia
{
    partial class LocalizarGrid_v2
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonSelecionar = new System.Windows.Forms.Button();
            this.labelLegenda = new System.Windows.Forms.Label();
            this.textBoxPesqNum = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // buttonSelecionar
            // 
            this.buttonSelecionar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelecionar.Location = new System.Drawing.Point(153, 14);
            this.buttonSelecionar.Name = "buttonSelecionar";
            this.buttonSelecionar.Size = new System.Drawing.Size(75, 23);
            this.buttonSelecionar.TabIndex = 60;
            this.buttonSelecionar.Text = "&Selecionar";
            this.buttonSelecionar.UseVisualStyleBackColor = true;
            this.buttonSelecionar.Click += new System.EventHandler(this.ButtonSelecionar_Click);
            // 
            // labelLegenda
            // 
            this.labelLegenda.AutoSize = true;
            this.labelLegenda.Location = new System.Drawing.Point(-3, 0);
            this.labelLegenda.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.labelLegenda.Name = "labelLegenda";
            this.labelLegenda.Size = new System.Drawing.Size(44, 13);
            this.labelLegenda.TabIndex = 59;
            this.labelLegenda.Text = "Número";
            // 
            // textBoxPesqNum
            // 
            this.textBoxPesqNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPesqNum.Location = new System.Drawing.Point(0, 16);
            this.textBoxPesqNum.Name = "textBoxPesqNum";
            this.textBoxPesqNum.Size = new System.Drawing.Size(147, 20);
            this.textBoxPesqNum.TabIndex = 58;
            this.textBoxPesqNum.Enter += new System.EventHandler(this.TextBoxPesqNum_Enter);
            this.textBoxPesqNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxPesqNum_KeyDown);
            // 
            // LocalizarGrid_v2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonSelecionar);
            this.Controls.Add(this.labelLegenda);
            this.Controls.Add(this.textBoxPesqNum);
            this.Name = "LocalizarGrid_v2";
            this.Size = new System.Drawing.Size(227, 36);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button buttonSelecionar;
        private System.Windows.Forms.Label labelLegenda;
        private System.Windows.Forms.TextBox textBoxPesqNum;
    }
}
