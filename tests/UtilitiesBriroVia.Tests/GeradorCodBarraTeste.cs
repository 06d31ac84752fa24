/*
 * Generates bank slip barcodes from duplicates seeded in the test database and checks them against
 * independent checksum helpers in this class. Before each test the constructor wipes DUPLICATA,
 * CNABNUMEROCORRESPONDENTE, BANCO and LOGFOCO, then seeds four banks, duplicates 100 to 106 and a
 * two-number range for bank 4. conferirBoleto checks the layout the generators share. The per-bank
 * tests check the nosso número, what is written to the database, and the reservation from the
 * range, including its rollback under a TransactionScope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Xunit;

namespace UtilitiesBriroVia.Tests
{
    /// <summary>
    /// Os dígitos são conferidos com o módulo 10 e o módulo 11 do padrão de boletos, calculados aqui.
    /// </summary>
    public class GeradorCodBarraTeste
    {
        /// <summary>
        /// Expected text once bank 4's range is used up; the generator wraps it in its own message.
        /// </summary>
        const string sofisaEsgotada = "Não existe uma faixa de 'Nosso Número Correspondente' disponível, entre em contato com o banco para obter uma nova faixa.";

        /// <summary>Soma do módulo 10: pesos 2 e 1 a partir da direita, somando os algarismos do produto.</summary>
        static int somaMod10(string s) => s.Reverse().Select((c, i) => (c - '0') * (i % 2 == 0 ? 2 : 1)).Sum(p => p / 10 + p % 10);
        /// <summary>
        /// Worked example: for "18" the sum is 8×2 = 16 giving 1+6 = 7, plus 1×1 = 1, so 8 and a
        /// digit of 2; the outer % 10 turns a remainder of 0 into digit 0 rather than 10.
        /// </summary>
        static int dvMod10(string s) => (10 - somaMod10(s) % 10) % 10;
        /// <summary>Soma do módulo 11: pesos 2 a 9 a partir da direita.</summary>
        static int somaMod11(string s) => s.Reverse().Select((c, i) => (c - '0') * (2 + i % 8)).Sum();
        /// <summary>
        /// A remainder of 0 or 1 gives 0; otherwise 11 minus the remainder, so a sum of 30 leaves 8
        /// and gives 3.
        /// </summary>
        static int dvNossoNumero(string s) { int r = somaMod11(s) % 11; return r < 2 ? 0 : 11 - r; }
        /// <summary>
        /// Drops the check digit at index 4 and weighs the other 43 digits; a remainder of 4 gives
        /// 7, and results of 10 or 11 become 1.
        /// </summary>
        static int dvGeral(string codigo) { int r = 11 - somaMod11(codigo.Remove(4, 1)) % 11; return r == 0 || r > 9 ? 1 : r; }

        /// <summary>
        /// Runs before every test; Apoio disables parallel test runs, so tests do not share these
        /// tables concurrently.
        /// </summary>
        public GeradorCodBarraTeste()
        {
            Banco.Executar("DELETE FROM DUPLICATA; DELETE FROM CNABNUMEROCORRESPONDENTE; DELETE FROM BANCO; DELETE FROM LOGFOCO");
            // BARRAFIXO e NOSSONUMIFIXO são as somas das partes fixas de cada banco (zeros nas partes variáveis).
            Banco.Executar("INSERT INTO BANCO (IDBANCO, CODIGOBANCO, CODIGOMOEDA, CARTEIRA, AGENCIA, CONTACORRENTE, DACCONTACORRENTE, BARRAFIXO, NOSSONUMIFIXO) VALUES (1, '341', '9', '109', '0057', '12345', '8', @p0, @p1)",
                somaMod11("3419" + new string('0', 14) + "109" + new string('0', 9) + "0057123458000"), somaMod10("005712345109" + "00000000"));
            // Bank 2 uses a convênio and the NOSSONUMI/NOSSONUMQ columns instead of agency and
            // account, and stores no NOSSONUMIFIXO.
            Banco.Executar("INSERT INTO BANCO (IDBANCO, CODIGOBANCO, CODIGOMOEDA, CARTEIRA, CONVENIO, BARRAFIXO, NOSSONUMI1, NOSSONUMQ1, NOSSONUMI2, NOSSONUMQ2) VALUES (2, '033', '9', '101', '1234567', @p0, 1, 4, 5, 4)",
                somaMod11("0339" + new string('0', 14) + "91234567" + new string('0', 13) + "0101"));
            // Banks 3 and 4 carry no BARRAFIXO; bank 3 is the one expected to give an empty
            // result.
            Banco.Executar("INSERT INTO BANCO (IDBANCO, CODIGOBANCO, CODIGOMOEDA, CARTEIRA, CONVENIO) VALUES (3, '001', '9', '17', '1'), (4, '637', '9', '121', '7654321')");
            // Duplicate 100 has no bank, and 104 to 106 share bank 4 and its single range.
            Banco.Executar("INSERT INTO DUPLICATA (IDDUP, IDEMP, IDBANCO, NUMERO, DATAPREVBAIXA) VALUES " +
                "(100, 1, NULL, '12345678', '2020-05-15'), (101, 1, 1, '12345678', '2020-05-15'), (102, 1, 2, '12345678', '2020-05-15'), (103, 1, 3, '12345678', '2020-05-15'), " +
                "(104, 1, 4, '1', '2020-05-15'), (105, 1, 4, '2', '2020-05-15'), (106, 1, 4, '3', '2020-05-15')");
            // The range covers only 1000 and 1001 for company 1 and bank 4, so a third reservation
            // must fail; NUMEROATUAL starts null.
            Banco.Executar("INSERT INTO CNABNUMEROCORRESPONDENTE (IDEMP, IDBANCO, NUMEROINICIO, NUMEROFIM) VALUES (1, 4, 1000, 1001)");
        }

        /// <summary>Confere o código de 44 posições e a linha digitável que sai dele.</summary>
        static void conferirBoleto(Dictionary<RetornoCodBarra, string> boleto, string fator = "8256")
        {
            string codigo = boleto[RetornoCodBarra.CODBARRA], linha = boleto[RetornoCodBarra.DIGITAVEL];
            Assert.Matches("^[0-9]{44}$", codigo);
            Assert.Equal(dvGeral(codigo), codigo[4] - '0');
            // Positions 5 to 18 hold the four-digit due factor and the amount in cents over ten
            // digits: 1234.50 becomes 0000123450.
            Assert.Equal(fator + "0000123450", codigo.Substring(5, 14));
            string campo1 = codigo.Substring(0, 4) + codigo.Substring(19, 5), campo2 = codigo.Substring(24, 10), campo3 = codigo.Substring(34, 10);
            // The typed line splits the code into three fields, each followed by its mod-10 digit,
            // then the general digit and the factor with the amount.
            Assert.Equal(campo1 + dvMod10(campo1) + campo2 + dvMod10(campo2) + campo3 + dvMod10(campo3) + codigo[4] + codigo.Substring(5, 14), linha);
            Assert.Equal(112, boleto[RetornoCodBarra.BARCODEFORMAT].Length);
        }

        [Fact]
        public void ItauComUpdateGravaOsCodigosNaDuplicata()
        {
            GeradorCodBarra.GerarCodBarraComUpdate(101, 1234.50m, "ANA");
            var boleto = GeradorCodBarra.gerarCodBarra(101, 1234.50m, "ANA");

            conferirBoleto(boleto);
            Assert.StartsWith("<ssCcC", boleto[RetornoCodBarra.BARCODEFORMAT]);
            // The nosso número digit is mod 10 over agency, account, carteira and number, and sits
            // at index 30 of the code.
            int dv = dvMod10("005712345109" + "12345678");
            Assert.Equal(dv, boleto[RetornoCodBarra.CODBARRA][30] - '0');
            Assert.Equal("109/12345678-" + dv, boleto[RetornoCodBarra.CNABNOSSONUMERO]);
            Assert.Equal(boleto[RetornoCodBarra.CODBARRA] + boleto[RetornoCodBarra.BARCODEFORMAT] + boleto[RetornoCodBarra.DIGITAVEL] + boleto[RetornoCodBarra.CNABNOSSONUMERO],
                Banco.Valor("SELECT CODBARRA || BARCODEFORMAT || DIGITAVEL || CNABNOSSONUMERO FROM DUPLICATA WHERE IDDUP = 101"));
        }

        [Fact]
        public void ItauCalculaOsDigitosSobreONumeroComZeros()
        {
            // A number shorter than eight digits is padded with leading zeros before its digit is
            // computed.
            Banco.Executar("INSERT INTO DUPLICATA (IDDUP, IDEMP, IDBANCO, NUMERO, DATAPREVBAIXA) VALUES (107, 1, 1, '98765', '2020-05-15')");
            var boleto = GeradorCodBarra.gerarCodBarra(107, 1234.50m, "ANA");

            conferirBoleto(boleto);
            Assert.Equal("109/00098765-" + dvMod10("005712345109" + "00098765"), boleto[RetornoCodBarra.CNABNOSSONUMERO]);
        }

        [Fact]
        public void FatorDeVencimentoRecomecaEm1000DepoisDe9999()
        {
            // 2025-02-22 é o dia 10000 desde 1997-10-07 e volta ao fator 1000; 2025-03-01 dá 1007.
            Banco.Executar("INSERT INTO DUPLICATA (IDDUP, IDEMP, IDBANCO, NUMERO, DATAPREVBAIXA) VALUES (108, 1, 1, '12345678', '2025-03-01'), (109, 1, 2, '12345678', '2025-03-01'), (110, 1, 4, '1', '2025-03-01')");
            // Banks 1, 2 and 4 are all expected to apply the same restart of the due factor.
            foreach (int idDup in new[] { 108, 109, 110 })
                conferirBoleto(GeradorCodBarra.gerarCodBarra(idDup, 1234.50m, "ANA"), "1007");
        }

        [Fact]
        public void SantanderMontaONossoNumeroDasFatias()
        {
            var boleto = GeradorCodBarra.gerarCodBarra(102, 1234.50m, "ANA");

            conferirBoleto(boleto);
            // The number is padded to twelve digits and closed with the mod-11 digit from
            // dvNossoNumero.
            string nossoNumero = "000012345678" + dvNossoNumero("000012345678");
            Assert.Equal(nossoNumero, boleto[RetornoCodBarra.CNABNOSSONUMERO]);
            // The free field after index 19 is 9, the convênio, the nosso número, 0 and the
            // carteira.
            Assert.Equal("9" + "1234567" + nossoNumero + "0" + "101", boleto[RetornoCodBarra.CODBARRA].Substring(19));
        }

        [Fact]
        public void SofisaReservaNumerosDaFaixaEReusaOGravado()
        {
            GeradorCodBarra.GerarCodBarraComUpdate(104, 1234.50m, "ANA");
            // A second update on 104 reuses the number already stored, so 105 receives 1001 rather
            // than 1002.
            GeradorCodBarra.GerarCodBarraComUpdate(104, 1234.50m, "ANA");
            var boleto = GeradorCodBarra.gerarCodBarra(105, 1234.50m, "ANA");

            string primeiro = "000000001000" + dvNossoNumero("000000001000");
            Assert.Equal(primeiro, Banco.Valor("SELECT CNABNUMEROCORRESPONDENTE FROM DUPLICATA WHERE IDDUP = 104"));
            conferirBoleto(boleto);
            string segundo = "000000001001" + dvNossoNumero("000000001001");
            Assert.Equal(segundo, boleto[RetornoCodBarra.CNABNOSSONUMEROCORRESPONDENTE]);
            Assert.Null(boleto[RetornoCodBarra.CNABNOSSONUMERO]);
            Assert.Equal("9" + "7654321" + segundo + "0" + "121", boleto[RetornoCodBarra.CODBARRA].Substring(19));
            Assert.Equal(1001L, Banco.Valor("SELECT NUMEROATUAL FROM CNABNUMEROCORRESPONDENTE"));
            // One log row per reservation, both under the calling user.
            Assert.Equal(2L, Banco.Valor("SELECT COUNT(*) FROM LOGFOCO WHERE DESCRICAO LIKE 'Nosso Numero Correspondente gerado%' AND USUARIOATIVO = 'ANA'"));

            // 106 finds the range used up, and NUMEROATUAL stays at 1001 afterwards.
            var erro = Assert.Throws<Exception>(() => GeradorCodBarra.gerarCodBarra(106, 1234.50m, "ANA"));
            Assert.Equal("Erro ao gerar o codigo de barras, \"" + sofisaEsgotada + "\"", erro.Message);
            Assert.Equal(1001L, Banco.Valor("SELECT NUMEROATUAL FROM CNABNUMEROCORRESPONDENTE"));
        }

        [Fact]
        public void ReservaSofisaVoltaQuandoATransacaoNaoConclui()
        {
            // The scope is disposed without Complete, so the reservation and its log row are
            // expected to roll back.
            using (new TransactionScope())
            {
                // Twelve digits plus the check digit.
                Assert.Equal(13, GeradorCodBarra.gerarCodBarra(104, 10m, "ANA")[RetornoCodBarra.CNABNOSSONUMEROCORRESPONDENTE].Length);
            }
            Assert.Equal(DBNull.Value, Banco.Valor("SELECT NUMEROATUAL FROM CNABNUMEROCORRESPONDENTE"));
            Assert.Equal(0L, Banco.Valor("SELECT COUNT(*) FROM LOGFOCO"));
        }

        [Fact]
        public void BancoSemGeradorDaResultadoVazioENaoGrava()
        {
            // Bank 3 and a duplicate with no bank both give an empty dictionary, and the update
            // call stores nothing.
            Assert.Empty(GeradorCodBarra.gerarCodBarra(103, 10m, "ANA"));
            Assert.Empty(GeradorCodBarra.gerarCodBarra(100, 10m, "ANA"));
            GeradorCodBarra.GerarCodBarraComUpdate(103, 10m, "ANA");
            Assert.Equal(DBNull.Value, Banco.Valor("SELECT CODBARRA FROM DUPLICATA WHERE IDDUP = 103"));
        }
    }
}
