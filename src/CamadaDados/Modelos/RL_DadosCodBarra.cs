using System;

namespace CamadaDados.Modelos
{
    /// <summary>
    /// Dados da duplicata e do seu banco usados para gerar o código de barras do boleto.
    /// </summary>
    public class RL_DadosCodBarra
    {
        public int IDEMP { get; set; }
        public int IDBANCO { get; set; }
        public string NUMERO { get; set; }
        public DateTime? DATAPREVBAIXA { get; set; }
        public string CODIGOBANCO { get; set; }
        public string CODIGOMOEDA { get; set; }
        public string CARTEIRA { get; set; }
        public string AGENCIA { get; set; }
        public string CONTACORRENTE { get; set; }
        public string DACCONTACORRENTE { get; set; }
        public string CONVENIO { get; set; }
        public int? BARRAFIXO { get; set; }
        public int? NOSSONUMIFIXO { get; set; }
        public int? NOSSONUMI1 { get; set; }
        public int? NOSSONUMQ1 { get; set; }
        public int? NOSSONUMI2 { get; set; }
        public int? NOSSONUMQ2 { get; set; }
        public BD_Duplicata BD_Duplicata { get; set; }
        public BD_Banco BD_Banco { get; set; }
    }
}
