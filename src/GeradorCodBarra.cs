/*
 * Builds the payment slip data for one receivable. gerarCodBarra loads the receivable's bank data
 * by idDup, picks a builder by IDBANCO (1, 2 or 4), and each builder returns the barcode, its
 * typed line and the CNAB reference fields. gerarCodBarra then turns the barcode into a letter
 * pattern through codificarCodBarra, consultaComb and intercala. GerarCodBarraComUpdate stores the
 * five values through ServicoFinanceiro. The builders share the due-date factor based on
 * dataInicioBanco and the Mod 10 and Mod 11 helpers under CALCULOS AUXILIARES, and the IDBANCO 4
 * builder first reserves a number from a stored range inside a TransactionScope.
 */
using CamadaDados;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Transactions;
using CamadaDados.Modelos;
using CamadaDados.Servicos;

namespace UtilitiesBriroVia
{
    /// <summary>
    /// The two static fields are only read after initialization, and methods that need
    /// ServicoFinanceiro create their own instance, so no state is carried between calls here.
    /// </summary>
    public class GeradorCodBarra
    {
        /// <summary>
        /// Base date for the due-date factor: the number of whole days from this date to the due
        /// date goes into the barcode, starting again at 1000 after 9999 (from 2025-02-22).
        /// </summary>
        private static DateTime dataInicioBanco = new DateTime(1997, 10, 7);
        /// <summary>
        /// Ten five-letter patterns indexed by digit 0 to 9 and read by consultaComb; each letter
        /// is A or B, and intercala combines the letters of two digits position by position.
        /// </summary>
        private static string[] comb = new string[] { "AABBA", "BAAAB", "ABAAB", "BBAAA", "AABAB", "BABAA", "ABBAA", "AAABB", "BAABA", "ABABA" };

        #region Implementacao

        /// <summary>
        /// Generates the slip data for one receivable and saves it; nothing is saved unless the
        /// result holds the five entries of a supported bank.
        /// </summary>
        public static void GerarCodBarraComUpdate(int idDup, decimal valorLiquido, string usuarioAtivo)
        {
            try
            {

                ServicoFinanceiro servicoFinanceiro = new ServicoFinanceiro();

                Dictionary<RetornoCodBarra, string> dicRetornoCodBarra = gerarCodBarra(idDup, valorLiquido, usuarioAtivo);
                // An empty result from an unsupported bank has a count of 0 and skips the update.
                if (dicRetornoCodBarra?.Count == 5)
                {
                    // The five values go to the receivable in one call: BARCODEFORMAT is the
                    // letter pattern added by gerarCodBarra, and for IDBANCO 4 CNABNOSSONUMERO is
                    // null while CNABNOSSONUMEROCORRESPONDENTE holds the reserved number.
                    servicoFinanceiro.setDuplicataUpdateCodigoBarras(idDup, dicRetornoCodBarra[RetornoCodBarra.CODBARRA],
                        dicRetornoCodBarra[RetornoCodBarra.BARCODEFORMAT],
                        dicRetornoCodBarra[RetornoCodBarra.DIGITAVEL],
                        dicRetornoCodBarra[RetornoCodBarra.CNABNOSSONUMERO],
                        dicRetornoCodBarra[RetornoCodBarra.CNABNOSSONUMEROCORRESPONDENTE]);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one already wrapped by gerarCodBarra, is rethrown as the
                // exception that Utilitarios.lancarExcecao builds.
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }

        /// <summary>
        /// Returns the slip values without saving them. A bank it does not handle gives an empty
        /// dictionary, not an exception, and any error comes out as a new Exception whose message
        /// quotes the inner message and keeps it as InnerException.
        /// </summary>
        public static Dictionary<RetornoCodBarra, string> gerarCodBarra(int idDup, decimal valorLiquido, string usuarioAtivo)
        {
            try
            {
                Dictionary<RetornoCodBarra, string> dcRetorno;

                ServicoFinanceiro _ServicoFinanceiro = new ServicoFinanceiro();
                RL_DadosCodBarra _rl_DadosCodbarra = _ServicoFinanceiro.getDadosCodBarraByIdDup(idDup);

                // A null BD_Banco maps to 0 and lands in default whatever IDBANCO holds; IDBANCO 3
                // and any other value land there as well.
                switch ((_rl_DadosCodbarra.BD_Banco == null) ? 0 : _rl_DadosCodbarra.IDBANCO)
                {
                    case 1:
                        dcRetorno = gerarCodBarraItau(_rl_DadosCodbarra, idDup, valorLiquido);
                        break;
                    case 2:
                        dcRetorno = gerarCodBarraSantander(_rl_DadosCodbarra, idDup, valorLiquido);
                        break;
                    case 4:
                        dcRetorno = GerarCodBarraSofisa(_rl_DadosCodbarra, idDup, valorLiquido, usuarioAtivo);
                        break;
                    default:
                        dcRetorno = new Dictionary<RetornoCodBarra, string>();
                        break;
                }

                // Each builder returns at least CODBARRA and DIGITAVEL on success, so a count of
                // two or more means there is a barcode to encode; the empty default result skips
                // this.
                if (dcRetorno.Count >= 2)
                {
                    dcRetorno.Add(RetornoCodBarra.BARCODEFORMAT, codificarCodBarra(dcRetorno[RetornoCodBarra.CODBARRA]));
                }

                return dcRetorno;
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao gerar o codigo de barras, \"" + ex.Message + "\"", ex);
            }
        }

        /// <summary>
        /// Builds the IDBANCO 1 layout: bank and currency, general check digit, due-date factor,
        /// amount, CARTEIRA, eight-digit NUMERO with its check digit, AGENCIA, CONTACORRENTE,
        /// DACCONTACORRENTE and a fixed "000". The widths of the stored fields are taken as they
        /// are and not checked here.
        /// </summary>
        private static Dictionary<RetornoCodBarra, string> gerarCodBarraItau(RL_DadosCodBarra dadosCodBarra, int idDup, decimal valorLiquido)
        {
            try
            {
                Dictionary<RetornoCodBarra, string> dcRetorno = new Dictionary<RetornoCodBarra, string>();

                string barra0104 = dadosCodBarra.CODIGOBANCO + dadosCodBarra.CODIGOMOEDA;

                // A null due date becomes DateTime.MinValue, which makes the factor negative.
                // There is no padding here: the factor keeps four digits because day 10000 starts
                // again at 1000.
                string barra0609 = ((((dadosCodBarra.DATAPREVBAIXA.GetValueOrDefault().Date) - dataInicioBanco).Days - 1000) % 9000 + 1000) + ""; // DIAS

                // Under a culture with a comma decimal separator, 1234.5 formats as "1234,50",
                // loses the comma to become "123450" and pads to "0000123450"; PadLeft never
                // shortens, so an amount with more than ten digits stays longer.
                string barra1019 = valorLiquido.ToString("0.00").Replace(",", "").PadLeft(10, '0');

                string barra2022 = dadosCodBarra.CARTEIRA;

                // PadLeft only widens, so a NUMERO longer than eight characters stays longer, and
                // the typed line reads only its first eight.
                string barra2330 = dadosCodBarra.NUMERO.PadLeft(8, '0');

                string barra3235 = dadosCodBarra.AGENCIA;

                string barra3640 = dadosCodBarra.CONTACORRENTE;

                string barra4244 = "000";

                //FAZENDO CÁLCULO COM NOSSO NÚMERO PARA ACHAR DIGITO VERIFICADOR
                string dvNossoNumero;
                // The check digit of the reference number is Mod 10 over the padded NUMERO, plus
                // a fixed offset stored per bank. For example, a sum of 23 gives 30 - 23 = 7, and
                // a sum that is a multiple of 10 gives 0.
                int somaNossoNumero = somaParImpar(barra2330, true);
                // NOSSONUMIFIXO counts as 0 when null.
                somaNossoNumero += dadosCodBarra.NOSSONUMIFIXO.GetValueOrDefault();
                if (somaNossoNumero < 10)
                {
                    somaNossoNumero = 10 - somaNossoNumero;
                }
                else
                {
                    // s / 10 * 10 truncates to the lower multiple of ten, so adding 10 and
                    // subtracting the sum gives the distance to the next one: a sum of 36 gives 30
                    // + 10 - 36 = 4.
                    somaNossoNumero = somaNossoNumero / 10 * 10 + 10 - somaNossoNumero;
                }
                if (somaNossoNumero == 10)
                {
                    dvNossoNumero = "0";
                }
                else
                {
                    dvNossoNumero = somaNossoNumero + "";
                }
                //FIM...

                string barra4141 = dadosCodBarra.DACCONTACORRENTE;

                // calcula de cod barras

                int soma1 = soma(barra0609 + barra1019, 8);
                // The general barcode digit combines the weighted sums of factor plus amount, of
                // the padded NUMERO and of its check digit. resultadoI then adds BARRAFIXO, which
                // presumably covers the constant parts.
                soma1 += soma(barra2330, 7);
                // The weight 7 continues the cycle of soma(barra2330, 7): eight digits take
                // weights 7, 6, 5, 4, 3, 2, 9, 8, so the next position gets 7.
                soma1 += System.Convert.ToInt32(dvNossoNumero) * 7;
                string dvCodBarra = resultadoI(dadosCodBarra, soma1);

                // compoe cod barras
                string codBarra = barra0104 + dvCodBarra + barra0609 + barra1019 + barra2022 + barra2330 + dvNossoNumero + barra3235 + barra3640 + barra4141 + barra4244;
                // The general check digit sits right after bank and currency and is not part of
                // its own sum; gerarCodBarraItauDigitavel receives it as barra0505.
                dcRetorno.Add(RetornoCodBarra.CODBARRA, codBarra);

                string codBarraDigitavel = gerarCodBarraItauDigitavel(barra0104, barra0609, barra1019, barra2330, barra2022, barra4244, dvCodBarra, dvNossoNumero, barra3235, barra3640, dadosCodBarra.DACCONTACORRENTE);
                dcRetorno.Add(RetornoCodBarra.DIGITAVEL, codBarraDigitavel);

                // For example, CARTEIRA "12", NUMERO "345" and check digit 6 give "12/00000345-6".
                dcRetorno.Add(RetornoCodBarra.CNABNOSSONUMERO, barra2022 + "/" + barra2330 + "-" + dvNossoNumero);

                // The key is not present yet at this point; adding it as null makes four entries,
                // so the BARCODEFORMAT added by gerarCodBarra reaches the five that
                // GerarCodBarraComUpdate requires.
                if (!dcRetorno.ContainsKey(RetornoCodBarra.CNABNOSSONUMEROCORRESPONDENTE))
                {
                    dcRetorno.Add(RetornoCodBarra.CNABNOSSONUMEROCORRESPONDENTE, null);
                }


                return dcRetorno;
            }
            catch (Exception ex)
            {
                // throw; keeps the original stack trace, and gerarCodBarra wraps the exception.
                throw;
            }
        }

        /// <summary>
        /// Builds the typed line as three fields, each followed by its own Mod 10 digit from
        /// calcularDvCampo, then the general check digit, the factor and the amount. barra0505 is
        /// the general digit and barra3131 the reference-number digit. barra3235 needs at least
        /// four characters and barra2330 at least eight, or Substring throws.
        /// </summary>
        private static string gerarCodBarraItauDigitavel(string barra0104, string barra0609, string barra1019, string barra2330, string barra2022, string barra4244, string barra0505, string barra3131, string barra3235, string barra3640, string dacContaCorrente)
        {
            try
            {
                string codBarraDigitavelCampo1 = barra0104 + barra2022 + barra2330.Substring(0, 2);
                // The bool picks which positions somaParImpar doubles: false doubles even indices,
                // so in a nine-character field the last digit is doubled; true doubles odd
                // indices, which does the same for a ten-character field.
                string dv = calcularDvCampo(codBarraDigitavelCampo1, false);
                codBarraDigitavelCampo1 = codBarraDigitavelCampo1 + dv;

                string codBarraDigitavelCampo2 = barra2330.Substring(2, 6) + barra3131 + barra3235.Substring(0, 3);
                dv = calcularDvCampo(codBarraDigitavelCampo2, true);
                codBarraDigitavelCampo2 = codBarraDigitavelCampo2 + dv;

                // The fourth agency character opens the third field, because its first three
                // closed the second.
                string codBarraDigitavelCampo3 = barra3235.Substring(3, 1) + barra3640 + dacContaCorrente + barra4244;
                dv = calcularDvCampo(codBarraDigitavelCampo3, true);
                codBarraDigitavelCampo3 = codBarraDigitavelCampo3 + dv;

                return codBarraDigitavelCampo1 + codBarraDigitavelCampo2 + codBarraDigitavelCampo3 + barra0505 + barra0609 + barra1019;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the IDBANCO 2 layout: bank and currency, general check digit, factor, amount, a
        /// fixed "9", CONVENIO, a twelve-digit reference number plus its Mod 11 digit, a fixed "0"
        /// and CARTEIRA.
        /// </summary>
        private static Dictionary<RetornoCodBarra, string> gerarCodBarraSantander(RL_DadosCodBarra dadosCodBarra, int idDup, decimal valorLiquido)
        {
            try
            {

                Dictionary<RetornoCodBarra, string> dcRetorno = new Dictionary<RetornoCodBarra, string>();

                // NOSSONUMI1 and NOSSONUMI2 are 1-based starts and NOSSONUMQ1 and NOSSONUMQ2 are
                // lengths of two slices of NUMERO. With starts 1 and 5 and lengths 3 and 4,
                // "123456789" gives "123" + "5678". A null start becomes -1, and Substring throws.
                int indice1 = dadosCodBarra.NOSSONUMI1.GetValueOrDefault() - 1;
                int comprimento1 = dadosCodBarra.NOSSONUMQ1.GetValueOrDefault();
                int indice2 = dadosCodBarra.NOSSONUMI2.GetValueOrDefault() - 1;
                int comprimento2 = dadosCodBarra.NOSSONUMQ2.GetValueOrDefault();
                string BarraRefNossoNumero = dadosCodBarra.NUMERO.Substring(indice1, comprimento1) +
                                            dadosCodBarra.NUMERO.Substring(indice2, comprimento2);

                string barra0104 = dadosCodBarra.CODIGOBANCO + dadosCodBarra.CODIGOMOEDA;

                // A due date 10050 days after dataInicioBanco gives (9050 % 9000) + 1000 = 1050.
                string barra0609 = ((((dadosCodBarra.DATAPREVBAIXA.GetValueOrDefault().Date) - dataInicioBanco).Days - 1000) % 9000 + 1000) + ""; // DIAS

                string barra1019 = valorLiquido.ToString("0.00").Replace(",", "").PadLeft(10, '0');

                string barra2020 = "9";

                string barra2127 = dadosCodBarra.CONVENIO;

                string barra2840 = BarraRefNossoNumero.PadLeft(12, '0');

                string barra4141 = "0";

                string barra4244 = dadosCodBarra.CARTEIRA;

                // DIGITO VERIFICADOR
                int somaNossoNumero = soma(barra2840, 5);
                int resultadoRest;
                resultadoRest = somaNossoNumero / 11;
                // Together with the line above, this computes somaNossoNumero % 11.
                resultadoRest = somaNossoNumero - (resultadoRest * 11);
                string barra4040 = "";

                // Exactly one branch sets barra4040: remainders 0 and 1 give "0", 10 gives "1",
                // and 2 to 9 give 11 minus the remainder, so a sum of 57 (remainder 2) gives "9".
                if (resultadoRest == 0 || resultadoRest == 1)
                {
                    barra4040 = "0";
                }
                if (resultadoRest == 10)
                {
                    barra4040 = "1";
                }
                if (resultadoRest > 1 && resultadoRest != 10)
                {
                    barra4040 = (11 - resultadoRest) + "";
                }

                // From here barra2840 has 13 characters, the length that
                // gerarCodBarraSantanderDigitavel slices.
                barra2840 = barra2840 + barra4040;

                // calcula de cod barras
                int soma1 = soma(barra0609 + barra1019 + barra2840, 8);
                string dvCodBarra = resultadoI(dadosCodBarra, soma1);

                // compoe cod barras
                string codBarra = barra0104 + dvCodBarra + barra0609 + barra1019 + barra2020 + barra2127 + barra2840 +
                                  barra4141 + barra4244;
                dcRetorno.Add(RetornoCodBarra.CODBARRA, codBarra);
                string codBarraDigitavel = gerarCodBarraSantanderDigitavel(barra0104, barra0609, barra1019, barra2127, barra2840, barra4141, barra4244, dvCodBarra);
                dcRetorno.Add(RetornoCodBarra.DIGITAVEL, codBarraDigitavel);

                // The 13-character value, check digit included, also serves as the CNAB reference
                // number.
                dcRetorno.Add(RetornoCodBarra.CNABNOSSONUMERO, barra2840);
                if (!dcRetorno.ContainsKey(RetornoCodBarra.CNABNOSSONUMEROCORRESPONDENTE))
                {
                    dcRetorno.Add(RetornoCodBarra.CNABNOSSONUMEROCORRESPONDENTE, null);
                }

                return dcRetorno;
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }

        /// <summary>
        /// The constant "9" matches the fixed barra2020 of the barcode. barra2127 needs 7
        /// characters and barra2840 needs 13.
        /// </summary>
        private static string gerarCodBarraSantanderDigitavel(string barra0104, string barra0609, string barra1019, string barra2127, string barra2840, string barra4141, string barra4244, string barra0505)
        {
            try
            {
                // Field 1 is bank, currency, "9" and the first four CONVENIO characters. Field 2
                // takes the other three plus seven reference digits, and field 3 the last six
                // reference digits, the barra4141 flag and CARTEIRA. The line ends with barra0505,
                // the factor and the amount, and GerarCodBarraSofisaBarras reuses this same
                // layout.
                string codBarraDigitavelCampo1 = barra0104 + "9" + barra2127.Substring(0, 4);
                string dv = calcularDvCampo(codBarraDigitavelCampo1, false);
                codBarraDigitavelCampo1 = codBarraDigitavelCampo1 + dv;

                string codBarraDigitavelCampo2 = barra2127.Substring(4, 3) + barra2840.Substring(0, 7);
                dv = calcularDvCampo(codBarraDigitavelCampo2, true);
                codBarraDigitavelCampo2 = codBarraDigitavelCampo2 + dv;

                string codBarraDigitavelCampo3 = barra2840.Substring(7, 6) + barra4141 + barra4244;
                dv = calcularDvCampo(codBarraDigitavelCampo3, true);
                codBarraDigitavelCampo3 = codBarraDigitavelCampo3 + dv;

                return codBarraDigitavelCampo1 + codBarraDigitavelCampo2 + codBarraDigitavelCampo3 + barra0505 + barra0609 + barra1019;
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }

        /// <summary>
        /// Builds the IDBANCO 4 slip: the reference number from GerarCnabNumeroCorrespondente goes
        /// into CNABNOSSONUMEROCORRESPONDENTE, and CNABNOSSONUMERO is set to null.
        /// </summary>
        private static Dictionary<RetornoCodBarra, string> GerarCodBarraSofisa(RL_DadosCodBarra dadosCodBarra, int idDup, decimal valorLiquido, string usuarioAtivo)
        {
            try
            {
                // A number already stored on the receivable is reused as is; otherwise a new one
                // is reserved, and its TransactionScope completes before the barcode below is
                // built.
                string nossoNumero = GerarCnabNumeroCorrespondente(dadosCodBarra.IDEMP, dadosCodBarra.IDBANCO, idDup, usuarioAtivo, dadosCodBarra.BD_Duplicata.CNABNUMEROCORRESPONDENTE);

                Dictionary<RetornoCodBarra, string> dadosCodBarras = GerarCodBarraSofisaBarras(dadosCodBarra, valorLiquido, nossoNumero);
                dadosCodBarras.Add(RetornoCodBarra.CNABNOSSONUMERO, null);
                dadosCodBarras.Add(RetornoCodBarra.CNABNOSSONUMEROCORRESPONDENTE, nossoNumero);

                return dadosCodBarras;
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }

        /// <summary>
        /// Unlike the other builders, this pads bank code, factor, CONVENIO and reference number to
        /// 4, 4, 7 and 13 characters. It takes its general check digit from
        /// CalcularCodigoBarrasDigitoVerificador over all the other fields, not from resultadoI,
        /// and it returns only CODBARRA and DIGITAVEL.
        /// </summary>
        private static Dictionary<RetornoCodBarra, string> GerarCodBarraSofisaBarras(RL_DadosCodBarra dadosCodBarra, decimal valorLiquido, string nossoNumero)
        {
            try
            {
                Dictionary<RetornoCodBarra, string> dcRetorno = new Dictionary<RetornoCodBarra, string>();

                string codigo = (dadosCodBarra.CODIGOBANCO + dadosCodBarra.CODIGOMOEDA).PadLeft(4, '0');
                // The padding matters only for a factor under 1000. A due date 500 days after
                // dataInicioBanco gives -500 + 1000 = 500, which pads to "0500".
                string dataVencimento = ((((dadosCodBarra.DATAPREVBAIXA.GetValueOrDefault().Date) - dataInicioBanco).Days - 1000) % 9000 + 1000).ToString().PadLeft(4, '0');
                string barra1019 = valorLiquido.ToString("0.00").Replace(",", "").PadLeft(10, '0');
                string barra2020 = "9";
                string convenio = dadosCodBarra.CONVENIO.PadLeft(7, '0');
                string numeroControle = nossoNumero.PadLeft(13, '0');
                string impressao = "0";//Apenas impressão
                string carteira = dadosCodBarra.CARTEIRA;

                string inicio = codigo + dataVencimento + barra1019 + barra2020 + convenio + numeroControle + impressao + carteira;

                // inicio is the barcode without its check digit; the next line inserts the digit
                // after the first four characters.
                string verificador = CalcularCodigoBarrasDigitoVerificador(inicio);
                string codBarra = codigo + verificador + dataVencimento + barra1019 + barra2020 + convenio + numeroControle + impressao + carteira;
                dcRetorno.Add(RetornoCodBarra.CODBARRA, codBarra);

                // The layout matches gerarCodBarraSantanderDigitavel: convenio fills the
                // seven-character field, numeroControle the thirteen-character one and verificador
                // the general digit.
                string codBarraDigitavel = gerarCodBarraSantanderDigitavel(codigo, dataVencimento, barra1019, convenio, numeroControle, impressao, carteira, verificador);
                dcRetorno.Add(RetornoCodBarra.DIGITAVEL, codBarraDigitavel);

                return dcRetorno;
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }

        /// <summary>
        /// Returns a 13-character reference number: the next number of the available range for
        /// idEmp and idBanco, padded to twelve digits, plus its Mod 11 digit. A non-empty value
        /// passed in is returned unchanged, with no new digit.
        /// </summary>
        private static string GerarCnabNumeroCorrespondente(int idEmp, int idBanco, int idDup, string usuarioAtivo, string cnabNossoNumeroCorrespondente)
        {
            try
            {
                if (!string.IsNullOrEmpty(cnabNossoNumeroCorrespondente))
                {
                    return cnabNossoNumeroCorrespondente;
                }

                ServicoFinanceiro servicoFinanceiro = new ServicoFinanceiro();

                long numeroAtual = 0;
                // The read, the counter update and the log run in one TransactionScope; if any
                // step throws before Complete, disposing the scope rolls back the enlisted work.
                using (TransactionScope transacao = new TransactionScope())
                {
                    BD_CnabNumeroCorrespondente rowNumCorrespondente = servicoFinanceiro.GetDupCnabNumeroCorrespondenteByDisponivel(idEmp, idBanco);

                    if (rowNumCorrespondente == null)
                    {
                        // With no available range, the reservation stops with a message telling
                        // the user to get a new range from the bank; the catch below still passes
                        // it through Utilitarios.lancarExcecao.
                        throw new ExceptionAmigavel("Não existe uma faixa de 'Nosso Número Correspondente' disponível, entre em contato com o banco para obter uma nova faixa.");
                    }
                    else
                    {
                        // A range never used starts at NUMEROINICIO; after that each call takes
                        // NUMEROATUAL + 1, so a range starting at 5000 hands out 5000, then 5001.
                        numeroAtual = (rowNumCorrespondente.NUMEROATUAL == null) ? rowNumCorrespondente.NUMEROINICIO : rowNumCorrespondente.NUMEROATUAL.GetValueOrDefault() + 1;
                        servicoFinanceiro.UpdateDupCnabNumeroCorrespondenteAtualById(rowNumCorrespondente.IDNUMEROCORRESPONDENTE, numeroAtual);

                        GeradorLogs.addLog($"Nosso Numero Correspondente gerado ao criar duplicata (Nº {numeroAtual}, Id. Dup: {idDup}).", typeof(GeradorCodBarra), usuarioAtivo, rowNumCorrespondente.IDNUMEROCORRESPONDENTE, "IDNUMEROCORRESP");
                    }

                    transacao.Complete();
                }

                string nossoNumero = numeroAtual.ToString().PadLeft(12, '0');

                // For 5000 the padded value "000000005000" has a weighted sum of 5 × 5 = 25,
                // remainder 3, digit 8, giving "0000000050008".
                string dv = CalcularNossoNumeroDigitoVerificador(nossoNumero);

                return nossoNumero + dv;

            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }

        #region --- CALCULOS AUXILIARES ---
        /// <summary>
        /// Mod 10 digit for a typed-line field: the distance from the somaParImpar sum up to the
        /// next multiple of ten, with 10 turned into "0". A sum of 17 gives "3", and a sum of 0
        /// gives "0".
        /// </summary>
        private static string calcularDvCampo(string digCampo, bool calculaPar)
        {
            int soma = somaParImpar(digCampo, calculaPar);
            if (soma < 10)
            {
                soma = 10 - soma;
            }
            else
            {
                soma = soma / 10 * 10 + 10 - soma;
            }
            if (soma == 10)
            {
                return "0";
            }
            else
            {
                return soma + "";
            }
        }

        /// <summary>
        /// Luhn-style sum: digits at doubled positions count twice, and a two-digit product counts
        /// as the sum of its digits, so 6 adds 3 (12) and 9 adds 9 (18). With calculaPar true, "12"
        /// gives 1 + 4 = 5; with false it gives 2 + 2 = 4. A non-digit character makes
        /// Convert.ToInt32 throw a FormatException.
        /// </summary>
        private static int somaParImpar(string texto, bool calculaPar)
        {
            int soma = 0;
            int formatar = 0;
            if (calculaPar) formatar = 1;
            for (int i = 0; i < texto.Length; i++)
            {
                if ((i + formatar) % 2 != 0)
                {
                    soma += System.Convert.ToInt32(texto[i] + "");
                }
                else
                {
                    switch (Convert.ToInt32(texto[i] + ""))
                    {
                        case 5:
                            soma += 1;
                            break;
                        case 6:
                            soma += 3;
                            break;
                        case 7:
                            soma += 5;
                            break;
                        case 8:
                            soma += 7;
                            break;
                        case 9:
                            soma += 9;
                            break;
                        default:
                            soma += (Convert.ToInt32(texto[i] + "") * 2);
                            break;
                    }
                }
            }
            return soma;
        }

        /// <summary>
        /// Weighted digit sum from left to right: the weight starts at multiplicadorIni and falls
        /// by one per digit, and once it would reach 1 it restarts at 9, so a start of 8 gives 8,
        /// 7, 6, 5, 4, 3, 2, 9, 8 and so on.
        /// </summary>
        private static int soma(string texto, int multiplicadorIni)
        {
            int soma = 0;
            for (int i = 0; i < texto.Length; i++)
            {
                soma += Convert.ToInt32(texto[i] + "") * multiplicadorIni;
                multiplicadorIni--;
                if (multiplicadorIni <= 1)
                    multiplicadorIni = 9;
            }
            return soma;
        }

        /// <summary>
        /// Turns a weighted sum into the general check digit: the value of res + BARRAFIXO, taken
        /// modulo 11 and subtracted from 11. Results 10 and 11 (remainders 1 and 0) become 1, so a
        /// combined value of 145 gives 145 % 11 = 2 and the digit 9.
        /// </summary>
        private static string resultadoI(RL_DadosCodBarra dadosCodBarra, int soma)
        {
            int res = soma;
            res = Convert.ToInt32(res + dadosCodBarra.BARRAFIXO) % 11;
            res = 11 - res;
            if (res == 0 || res == 10 || res == 11)
                res = 1;
            return res.ToString();
        }

        /// <summary>
        /// Returns the input with a Mod 10 digit appended. From the rightmost digit the weights
        /// alternate 2, 1, 2, 1, two-digit products count the sum of their digits, and the digit is
        /// 10 minus soma % 10, or 0. For "45", 5 × 2 = 10 counts 1 and 4 × 1 counts 4, so the sum 5
        /// gives "455".
        /// </summary>
        private static string CalcularDigitoVerificadorMod10(string nossoNumero)
        {
            string nossoNumeroDigitoVerificador;

            try
            {
                int multiplicadorInicial = 1;
                int multiplicadorFinal = 2;
                int multiplicador = multiplicadorFinal;

                string cadeiaNossoNumero = new string(nossoNumero.ToArray().Reverse().ToArray());

                int soma = 0;
                foreach (char caracter in cadeiaNossoNumero)
                {
                    var resultado = Utilitarios.ToInt(caracter.ToString()) * multiplicador;
                    if (resultado > 9)
                    {
                        var resultadoMaiorUmDigito = resultado.ToString();
                        resultado = Utilitarios.ToInt(resultadoMaiorUmDigito[0].ToString()) + Utilitarios.ToInt(resultadoMaiorUmDigito[1].ToString());
                    }
                    soma += resultado;

                    multiplicador--;
                    if (multiplicador < multiplicadorInicial)
                    {
                        multiplicador = multiplicadorFinal;
                    }
                }

                int dv = 0;
                int resto = soma % 10;

                if (resto != 0)
                {
                    if (resto == 10)
                        dv = 1;
                    else
                        dv = 10 - resto;
                }
                else
                {
                    dv = 0;
                }

                nossoNumeroDigitoVerificador = string.Format("{0}{1}", nossoNumero, dv);
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }

            return nossoNumeroDigitoVerificador;
        }

        /// <summary>
        /// Returns only the Mod 11 digit: weights 2 to 9 repeat from the rightmost digit,
        /// remainders 0 and 1 give 0, and any other remainder gives 11 minus it, so remainder 10
        /// gives 1.
        /// </summary>
        private static string CalcularNossoNumeroDigitoVerificador(string nossoNumero)
        {
            string nossoNumeroDigitoVerificador;

            try
            {
                int multiplicadorInicial = 2;
                int multiplicadorFinal = 9;
                int multiplicador = multiplicadorInicial;

                string cadeiaNossoNumero = new string(nossoNumero.ToArray().Reverse().ToArray());

                int soma = 0;
                foreach (char caracter in cadeiaNossoNumero)
                {
                    soma += (Utilitarios.ToInt(caracter.ToString()) * multiplicador);
                    multiplicador++;
                    if (multiplicador > multiplicadorFinal)
                    {
                        multiplicador = multiplicadorInicial;
                    }
                }

                int restoDivisao = 0;
                int resto = soma % 11;

                switch (resto)
                {
                    case 0:
                    case 1:
                        restoDivisao = 0;
                        break;
                    case 10:
                        restoDivisao = 1;
                        break;
                    default:
                        restoDivisao = 11 - resto;
                        break;
                }

                nossoNumeroDigitoVerificador = restoDivisao.ToString();
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }

            return nossoNumeroDigitoVerificador;
        }

        /// <summary>
        /// Uses the same 2 to 9 weights from the right but takes (soma * 10) % 11. Because 10 is -1
        /// modulo 11, this equals 11 - soma % 11 when that remainder is not 0: soma 30 gives 300 %
        /// 11 = 3, the same as 11 - 8. Results 0, 1 and 10 become 1, so the digit is 1 to 9.
        /// </summary>
        private static string CalcularCodigoBarrasDigitoVerificador(string codigoBarras)
        {
            string digitoVerificador;

            try
            {
                int multiplicadorInicial = 2;
                int multiplicadorFinal = 9;
                int multiplicador = multiplicadorInicial;

                string cadeiaCodigoBarras = new string(codigoBarras.ToArray().Reverse().ToArray());

                int soma = 0;
                foreach (char caracter in cadeiaCodigoBarras)
                {
                    soma += (Utilitarios.ToInt(caracter.ToString()) * multiplicador);
                    multiplicador++;
                    if (multiplicador > multiplicadorFinal)
                    {
                        multiplicador = multiplicadorInicial;
                    }
                }

                int resto = (soma * 10) % 11;
                int dv = 0;
                switch (resto)
                {
                    case 0:
                    case 1:
                    case 10:
                        dv = 1;
                        break;
                    default:
                        dv = resto;
                        break;
                }

                digitoVerificador = dv.ToString();
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }

            return digitoVerificador;
        }
        #endregion

        #endregion

        #region --- técnica codificar cod barras ---
        /// <summary>
        /// Encodes the digits two at a time into letters wrapped in &lt; and &gt;. Each pair adds
        /// five letters, so a 44-digit string gives 110 letters; the loop runs Length / 2 times, so
        /// an odd last digit is left out.
        /// </summary>
        private static string codificarCodBarra(string codeBar)
        {
            // convertendo codigo de barras
            string strConcatenada = "";
            int i = 0;
            for (int y = 0; y < codeBar.Length / 2; y++)
            {
                string str = codeBar.Substring(i, 2);
                i = i + 2;
                // strConcatenada is passed by ref through consultaComb into intercala, which
                // appends to it; their return values are not used here.
                consultaComb(str[0].ToString(), str[1].ToString(), ref strConcatenada);
            }
            return "<" + strConcatenada + ">";
        }

        /// <summary>
        /// Finds the patterns of both digits by comparing each comb index with int.Parse of each
        /// digit; a non-digit makes int.Parse throw.
        /// </summary>
        private static string consultaComb(string n1, string n2, ref string strConcatenada)
        {
            string comb1 = null;
            string comb2 = null;
            for (int i = 0; i < comb.Length; i++)
            {
                if (int.Parse(n1) == i)
                {
                    comb1 = comb[i];
                }
                if (int.Parse(n2) == i)
                {
                    comb2 = comb[i];
                }
            }
            return intercala(comb1, comb2, ref strConcatenada);
        }

        /// <summary>
        /// Combines the two patterns letter by letter: AA gives c, BB gives S, AB gives C and BA
        /// gives s. The pair "01" (AABBA with BAAAB) therefore appends "CcssC".
        /// </summary>
        private static string intercala(string combUm, string combDois, ref string strConcatenada)
        {
            for (int i = 0; i < 5; i++)
            {
                string comb = combUm[i] + "" + combDois[i];
                if (comb == "AA")
                {
                    strConcatenada = strConcatenada + "c";
                }
                if (comb == "BB")
                {
                    strConcatenada = strConcatenada + "S";
                }
                if (comb == "AB")
                {
                    strConcatenada = strConcatenada + "C";
                }
                if (comb == "BA")
                {
                    strConcatenada = strConcatenada + "s";
                }
            }
            return strConcatenada;
        }
        #endregion
    }
}
