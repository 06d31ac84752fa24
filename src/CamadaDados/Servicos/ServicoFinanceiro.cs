using CamadaDados.Modelos;
using System;
using System.Linq;

namespace CamadaDados.Servicos
{
    /// <summary>
    /// Dados de boleto das duplicatas e faixas de "nosso número correspondente".
    /// </summary>
    public class ServicoFinanceiro
    {
        /// <summary>
        /// A duplicata com o seu banco; BD_Banco fica nulo quando a duplicata não tem banco.
        /// </summary>
        public RL_DadosCodBarra getDadosCodBarraByIdDup(int idDup)
        {
            return AcessoDados.consultar("SELECT D.IDDUP, D.IDEMP, D.IDBANCO, D.NUMERO, D.DATAPREVBAIXA, D.CNABNUMEROCORRESPONDENTE, " +
                "B.CODIGOBANCO, B.CODIGOMOEDA, B.CARTEIRA, B.AGENCIA, B.CONTACORRENTE, B.DACCONTACORRENTE, B.CONVENIO, B.BARRAFIXO, " +
                "B.NOSSONUMIFIXO, B.NOSSONUMI1, B.NOSSONUMQ1, B.NOSSONUMI2, B.NOSSONUMQ2 " +
                "FROM DUPLICATA D LEFT JOIN BANCO B ON B.IDBANCO = D.IDBANCO WHERE D.IDDUP = @idDup",
                linha => new RL_DadosCodBarra
                {
                    IDEMP = linha.ler<int>("IDEMP"),
                    IDBANCO = linha.ler<int>("IDBANCO"),
                    NUMERO = linha.ler<string>("NUMERO"),
                    DATAPREVBAIXA = linha.ler<DateTime?>("DATAPREVBAIXA"),
                    CODIGOBANCO = linha.ler<string>("CODIGOBANCO"),
                    CODIGOMOEDA = linha.ler<string>("CODIGOMOEDA"),
                    CARTEIRA = linha.ler<string>("CARTEIRA"),
                    AGENCIA = linha.ler<string>("AGENCIA"),
                    CONTACORRENTE = linha.ler<string>("CONTACORRENTE"),
                    DACCONTACORRENTE = linha.ler<string>("DACCONTACORRENTE"),
                    CONVENIO = linha.ler<string>("CONVENIO"),
                    BARRAFIXO = linha.ler<int?>("BARRAFIXO"),
                    NOSSONUMIFIXO = linha.ler<int?>("NOSSONUMIFIXO"),
                    NOSSONUMI1 = linha.ler<int?>("NOSSONUMI1"),
                    NOSSONUMQ1 = linha.ler<int?>("NOSSONUMQ1"),
                    NOSSONUMI2 = linha.ler<int?>("NOSSONUMI2"),
                    NOSSONUMQ2 = linha.ler<int?>("NOSSONUMQ2"),
                    BD_Duplicata = new BD_Duplicata { IDDUP = linha.ler<int>("IDDUP"), CNABNUMEROCORRESPONDENTE = linha.ler<string>("CNABNUMEROCORRESPONDENTE") },
                    BD_Banco = linha["IDBANCO"] is DBNull ? null : new BD_Banco { IDBANCO = linha.ler<int>("IDBANCO") }
                },
                ("idDup", idDup)).FirstOrDefault();
        }

        public void setDuplicataUpdateCodigoBarras(int idDup, string codBarra, string barcodeFormat, string digitavel, string cnabNossoNumero, string cnabNossoNumeroCorrespondente)
        {
            AcessoDados.executar("UPDATE DUPLICATA SET CODBARRA = @codBarra, BARCODEFORMAT = @barcodeFormat, DIGITAVEL = @digitavel, " +
                "CNABNOSSONUMERO = @cnabNossoNumero, CNABNUMEROCORRESPONDENTE = @cnabNossoNumeroCorrespondente WHERE IDDUP = @idDup",
                ("codBarra", codBarra), ("barcodeFormat", barcodeFormat), ("digitavel", digitavel), ("cnabNossoNumero", cnabNossoNumero),
                ("cnabNossoNumeroCorrespondente", cnabNossoNumeroCorrespondente), ("idDup", idDup));
        }

        /// <summary>
        /// A faixa da empresa e do banco que ainda tem número livre, ou null. A linha fica travada
        /// até o fim da transação de quem reserva o número.
        /// </summary>
        public BD_CnabNumeroCorrespondente GetDupCnabNumeroCorrespondenteByDisponivel(int idEmp, int idBanco)
        {
            return AcessoDados.consultar("SELECT IDNUMEROCORRESPONDENTE, NUMEROINICIO, NUMEROATUAL FROM CNABNUMEROCORRESPONDENTE " +
                "WHERE IDEMP = @idEmp AND IDBANCO = @idBanco AND (NUMEROATUAL IS NULL OR NUMEROATUAL < NUMEROFIM) " +
                "ORDER BY IDNUMEROCORRESPONDENTE LIMIT 1 FOR UPDATE",
                linha => new BD_CnabNumeroCorrespondente
                {
                    IDNUMEROCORRESPONDENTE = linha.ler<int>("IDNUMEROCORRESPONDENTE"),
                    NUMEROINICIO = linha.ler<long>("NUMEROINICIO"),
                    NUMEROATUAL = linha.ler<long?>("NUMEROATUAL")
                },
                ("idEmp", idEmp), ("idBanco", idBanco)).FirstOrDefault();
        }

        public void UpdateDupCnabNumeroCorrespondenteAtualById(int idNumeroCorrespondente, long numeroAtual)
        {
            AcessoDados.executar("UPDATE CNABNUMEROCORRESPONDENTE SET NUMEROATUAL = @numeroAtual WHERE IDNUMEROCORRESPONDENTE = @idNumeroCorrespondente",
                ("numeroAtual", numeroAtual), ("idNumeroCorrespondente", idNumeroCorrespondente));
        }
    }
}
