namespace UtilitiesBriroVia
{
    partial class FormEscreverTexto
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEscreverTexto));
            this.labelContador = new System.Windows.Forms.Label();
            this.labelMaximoChar = new System.Windows.Forms.Label();
            this.buttonCancelar = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.textBoxTexto = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelContador
            // 
            this.labelContador.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelContador.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelContador.Location = new System.Drawing.Point(23, 191);
            this.labelContador.Name = "labelContador";
            this.labelContador.Size = new System.Drawing.Size(70, 13);
            this.labelContador.TabIndex = 21;
            this.labelContador.Text = "0";
            this.labelContador.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelMaximoChar
            // 
            this.labelMaximoChar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelMaximoChar.AutoSize = true;
            this.labelMaximoChar.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMaximoChar.Location = new System.Drawing.Point(92, 191);
            this.labelMaximoChar.Name = "labelMaximoChar";
            this.labelMaximoChar.Size = new System.Drawing.Size(115, 16);
            this.labelMaximoChar.TabIndex = 20;
            this.labelMaximoChar.Text = "caracteres de 255";
            // 
            // buttonCancelar
            // 
            this.buttonCancelar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancelar.Location = new System.Drawing.Point(457, 191);
            this.buttonCancelar.Name = "buttonCancelar";
            this.buttonCancelar.Size = new System.Drawing.Size(75, 23);
            this.buttonCancelar.TabIndex = 19;
            this.buttonCancelar.Text = "&Cancelar";
            this.buttonCancelar.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.Location = new System.Drawing.Point(376, 191);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 18;
            this.buttonOk.Text = "&OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // textBoxTexto
            // 
            this.textBoxTexto.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTexto.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxTexto.Location = new System.Drawing.Point(12, 12);
            this.textBoxTexto.MaxLength = 255;
            this.textBoxTexto.Multiline = true;
            this.textBoxTexto.Name = "textBoxTexto";
            this.textBoxTexto.Size = new System.Drawing.Size(520, 176);
            this.textBoxTexto.TabIndex = 17;
            this.textBoxTexto.TextChanged += new System.EventHandler(this.textBoxTexto_TextChanged);
            this.textBoxTexto.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxTexto_KeyDown);
            // 
            // FormEscreverTexto
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 228);
            this.Controls.Add(this.labelContador);
            this.Controls.Add(this.labelMaximoChar);
            this.Controls.Add(this.buttonCancelar);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.textBoxTexto);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormEscreverTexto";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormEscreverTexto";
            this.Load += new System.EventHandler(this.FormEscreverTexto_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labelContador;
        private System.Windows.Forms.Label labelMaximoChar;
        private System.Windows.Forms.Button buttonCancelar;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.TextBox textBoxTexto;
    }
}
