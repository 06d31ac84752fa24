namespace UtilitiesBriroVia.FiltroDinamico
{
    partial class FormFiltroDinamico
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFiltroDinamico));
            this.toolTipValorInvalid = new System.Windows.Forms.ToolTip(this.components);
            this.buttonMinimizar = new System.Windows.Forms.Button();
            this.buttonPesquisar = new System.Windows.Forms.Button();
            this.buttonAdicionar = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTipAtalhos = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // toolTipValorInvalid
            // 
            this.toolTipValorInvalid.AutomaticDelay = 600;
            this.toolTipValorInvalid.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this.toolTipValorInvalid.ToolTipTitle = "Atenção";
            // 
            // buttonMinimizar
            // 
            this.buttonMinimizar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMinimizar.Image = ((System.Drawing.Image)(resources.GetObject("buttonMinimizar.Image")));
            this.buttonMinimizar.Location = new System.Drawing.Point(1014, 25);
            this.buttonMinimizar.Name = "buttonMinimizar";
            this.buttonMinimizar.Size = new System.Drawing.Size(72, 27);
            this.buttonMinimizar.TabIndex = 5;
            this.buttonMinimizar.Text = "&Ocultar";
            this.buttonMinimizar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonMinimizar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonMinimizar.UseVisualStyleBackColor = true;
            this.buttonMinimizar.Click += new System.EventHandler(this.buttonMinimizar_Click);
            // 
            // buttonPesquisar
            // 
            this.buttonPesquisar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonPesquisar.Image = ((System.Drawing.Image)(resources.GetObject("buttonPesquisar.Image")));
            this.buttonPesquisar.Location = new System.Drawing.Point(12, 25);
            this.buttonPesquisar.Margin = new System.Windows.Forms.Padding(3, 11, 3, 3);
            this.buttonPesquisar.Name = "buttonPesquisar";
            this.buttonPesquisar.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.buttonPesquisar.Size = new System.Drawing.Size(81, 27);
            this.buttonPesquisar.TabIndex = 1;
            this.buttonPesquisar.Text = "&Pesquisar";
            this.buttonPesquisar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonPesquisar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTipAtalhos.SetToolTip(this.buttonPesquisar, "F5 - Pesquisar");
            this.buttonPesquisar.UseVisualStyleBackColor = true;
            this.buttonPesquisar.Click += new System.EventHandler(this.buttonPesquisar_Click);
            // 
            // buttonAdicionar
            // 
            this.buttonAdicionar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonAdicionar.Image = ((System.Drawing.Image)(resources.GetObject("buttonAdicionar.Image")));
            this.buttonAdicionar.Location = new System.Drawing.Point(99, 25);
            this.buttonAdicionar.Name = "buttonAdicionar";
            this.buttonAdicionar.Size = new System.Drawing.Size(81, 27);
            this.buttonAdicionar.TabIndex = 3;
            this.buttonAdicionar.Text = "&Adicionar";
            this.buttonAdicionar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonAdicionar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTipAtalhos.SetToolTip(this.buttonAdicionar, "F2 - Adicionar");
            this.buttonAdicionar.UseVisualStyleBackColor = true;
            this.buttonAdicionar.Click += new System.EventHandler(this.buttonAdicionar_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 8);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(1074, 0);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // toolTipAtalhos
            // 
            this.toolTipAtalhos.AutoPopDelay = 5000;
            this.toolTipAtalhos.InitialDelay = 50;
            this.toolTipAtalhos.ReshowDelay = 100;
            // 
            // FormFiltroDinamico
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1098, 64);
            this.Controls.Add(this.buttonMinimizar);
            this.Controls.Add(this.buttonPesquisar);
            this.Controls.Add(this.buttonAdicionar);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FormFiltroDinamico";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormFiltroDinamico";
            this.Load += new System.EventHandler(this.FormFiltroDinamico_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormFiltroDinamico_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button buttonAdicionar;
        private System.Windows.Forms.ToolTip toolTipValorInvalid;
        private System.Windows.Forms.Button buttonPesquisar;
        private System.Windows.Forms.Button buttonMinimizar;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ToolTip toolTipAtalhos;
    }
}
