/*
 * Maps each TipoID to the series string passed to ServicoGeral.setAutoInc, and back again. The map
 * lives in one static dictionary that preencherSeries fills on first use; each public method calls
 * it before reading, so they can be called in any order. gerarNovo returns the next id for a type,
 * and the two getTipoSerie overloads translate between a type and its string.
 */
using CamadaDados;
using CamadaDados.Servicos;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UtilitiesBriroVia
{
    public static class GerarID
    {
        /// <summary>
        /// Keys and values are both unique. getTipoSerie(string) depends on unique values, since it
        /// returns the first match it finds.
        /// </summary>
        private static Dictionary<TipoID, string> nomeSerie;

        /// <summary>
        /// A TipoID missing from the map throws KeyNotFoundException at the indexer. Like every
        /// failure here, it is rethrown as a new Exception prefixed with "- erro ao gerar novo id:
        /// " and keeps the original as InnerException.
        /// </summary>
        public static int gerarNovo(TipoID tipo)
        {
            try
            {
                preencherSeries();

                ServicoGeral s = new ServicoGeral();
                string tabela_sql = nomeSerie[tipo];
                if (String.IsNullOrEmpty(tabela_sql))
                {
                    throw new NotImplementedException("Não foi possivel gerar novo número. Gerar número não implementado para o tipo de serie '" + tipo.ToString() + "'. Contate a T.I..");
                }
                // set
                return s.setAutoInc(tabela_sql);
            }
            catch (Exception ex)
            {
                throw new Exception("- erro ao gerar novo id: " + ex.Message, ex);
            }
        }

        private static void preencherSeries()
        {
            try
            {
                // nomeSerie is assigned before the Add calls. If one of them threw, for example on
                // a duplicate key, later calls would find the map non-null and keep it partly
                // filled.
                if (nomeSerie == null)
                {
                    nomeSerie = new Dictionary<TipoID, string>();
                    nomeSerie.Add(TipoID.IDDUP, "IDLAN");
                    nomeSerie.Add(TipoID.IDEXTRATO, "IDXCX");
                    nomeSerie.Add(TipoID.IDMOV, "IDMOV");
                    nomeSerie.Add(TipoID.IDCLIENTE, "IDCLIENTE");
                    nomeSerie.Add(TipoID.IDCLIENTEALVO, "IDCLIENTEALVO");
                    nomeSerie.Add(TipoID.IDEDICAO, "IDEDICAO");
                    nomeSerie.Add(TipoID.CTE001, "CTE000001");
                    nomeSerie.Add(TipoID.DPCT7, "NUMERODPCTE7");
                    nomeSerie.Add(TipoID.NUM_ORDEM_PROD, "NUMORDEMPROD");

                    // Spaces inside these strings belong to the value: "OV 000000" and "O  000000"
                    // keep their nine-character width, and a reverse lookup must match them
                    // exactly.
                    nomeSerie.Add(TipoID.OV, "OV 000000");
                    nomeSerie.Add(TipoID.OF1, "OF1000000");
                    nomeSerie.Add(TipoID.OF2, "OF2000000");
                    nomeSerie.Add(TipoID.OF3, "OF3000000");
                    nomeSerie.Add(TipoID.O, "O  000000");
                    nomeSerie.Add(TipoID.OB, "OB 000000");
                    nomeSerie.Add(TipoID.PB2, "PB2000000");
                    nomeSerie.Add(TipoID.PR, "PR 000000");
                    nomeSerie.Add(TipoID.PV2, "PV2000000");
                    nomeSerie.Add(TipoID.INT, "INT000000");
                    nomeSerie.Add(TipoID.BF1, "BF1000000");
                    nomeSerie.Add(TipoID.PF1, "PF1000000");
                    nomeSerie.Add(TipoID.QF1, "QF1000000");
                    nomeSerie.Add(TipoID.RF1, "RF1000000");
                    nomeSerie.Add(TipoID.SF1, "SF1000000");
                    nomeSerie.Add(TipoID.BF2, "BF2000000");
                    nomeSerie.Add(TipoID.PF2, "PF2000000");
                    nomeSerie.Add(TipoID.QF2, "QF2000000");
                    nomeSerie.Add(TipoID.RF2, "RF2000000");
                    nomeSerie.Add(TipoID.SF2, "SF2000000");
                    nomeSerie.Add(TipoID.BF3, "BF3000000");
                    nomeSerie.Add(TipoID.PF3, "PF3000000");
                    nomeSerie.Add(TipoID.QF3, "QF3000000");
                    nomeSerie.Add(TipoID.RF3, "RF3000000");
                    nomeSerie.Add(TipoID.SF3, "SF3000000");
                    nomeSerie.Add(TipoID.PF6, "PF6000000");

                        nomeSerie.Add(TipoID.U, "U  000000");
                    nomeSerie.Add(TipoID.USP, "USP000000");
                    nomeSerie.Add(TipoID.PBH, "PBH000000");
                    nomeSerie.Add(TipoID.UF1, "UF1000000");
                    nomeSerie.Add(TipoID.CF1, "CF1000000");
                    nomeSerie.Add(TipoID.UMF1, "1F1000000");
                    nomeSerie.Add(TipoID.MF1, "MF1000000");
                    nomeSerie.Add(TipoID.UF2, "UF2000000");
                    nomeSerie.Add(TipoID.CF2, "CF2000000");
                    nomeSerie.Add(TipoID.UMF2, "1F2000000");
                    nomeSerie.Add(TipoID.MF2, "MF2000000");

                    nomeSerie.Add(TipoID.BH3, "BH3000000");
                    nomeSerie.Add(TipoID.UF3, "UF3000000");
                    nomeSerie.Add(TipoID.CF3, "CF3000000");
                    nomeSerie.Add(TipoID.UMF3, "1F3000000");
                    nomeSerie.Add(TipoID.MF3, "MF3000000");
                    nomeSerie.Add(TipoID.BH6, "BH6000000");
                    nomeSerie.Add(TipoID.BH7, "BH7000000");
                    nomeSerie.Add(TipoID.BH8, "BH8000000");
                    nomeSerie.Add(TipoID.BH9, "BH9000000");

                    // These last entries have four characters, without the zero padding used in
                    // the block above.
                    nomeSerie.Add(TipoID.BT10, "BT10");
                    nomeSerie.Add(TipoID.BF11, "BF11");
                    nomeSerie.Add(TipoID.MF11, "MF11");
                    nomeSerie.Add(TipoID.OF11, "OF11");
                    nomeSerie.Add(TipoID.PF11, "PF11");
                    nomeSerie.Add(TipoID.UF11, "UF11");
                }
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }

        /// <summary>
        /// The inverse of getTipoSerie(TipoID): looks up by the mapped series string, so "IDLAN"
        /// gives TipoID.IDDUP.
        /// </summary>
        public static TipoID getTipoSerie(string serie)
        {
            try
            {
                preencherSeries();

                // The Count check is what turns an unknown serie into an exception, since
                // FirstOrDefault alone would return a default pair with the default TipoID.
                // Failures here go through Utilitarios.lancarExcecaoInnerException instead of
                // lancarExcecao.
                if (nomeSerie.Count(row => row.Value == serie) == 0)
                {
                    throw new Exception("Não foi possível encontrar o tipo pela serie (" + serie + ").");
                }

                KeyValuePair<TipoID, string> keyVal_tipo = nomeSerie.FirstOrDefault(row => row.Value == serie);
                return keyVal_tipo.Key;
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecaoInnerException(ex,null);
            }
        }

        public static string getTipoSerie(TipoID tipoID)
        {
            try
            {
                preencherSeries();

                // Counting matching keys works as a containment test, so an unmapped type gets
                // this message instead of a KeyNotFoundException from the indexer.
                if (nomeSerie.Count(row => row.Key == tipoID) == 0)
                {
                    throw new Exception("Não foi possível encontrar a serie pelo tipo (" + tipoID.ToString() + ").");
                }

                return nomeSerie[tipoID];
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex,null);
            }
        }
    }
}
