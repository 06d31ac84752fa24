/*
 * Tests the log writer against the LOGFOCO table, and the comparer that records changed fields.
 * The first test empties the table, writes one entry with oversized fields and one short entry,
 * then reads both back through SQL to check the cut lengths and the stored values. The second
 * feeds pairs of original and new values of mixed nullable types into a list and checks which
 * pairs become change items and how they are formatted.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace UtilitiesBriroVia.Tests
{
    public class GeradorLogsTeste
    {
        [Fact]
        public void AddLogCortaOsCamposNosTamanhosDaTabela()
        {
            // Emptying the table first means the lookups by user column find only the rows written
            // in this test.
            Banco.Executar("DELETE FROM LOGFOCO");
            string usuario = new string('u', 40);
            // Each text argument is longer than its column's expected width, so the length query
            // below shows where each field is cut; the number 123456 has six digits and is stored
            // whole.
            GeradorLogs.addLog(new string('d', 300), new string('c', 100), new string('f', 40), usuario, 123456, new string('o', 20));
            // This overload takes a Type, and the expected row shows it stored as its namespace in
            // CAMINHO and its class name in FORMULARIO.
            GeradorLogs.addLog("curto", typeof(Marcador), "ANA", "7", "IDDUP");

            Assert.Equal("250 80 30 40 6 15", Banco.Valor("SELECT LENGTH(DESCRICAO) || ' ' || LENGTH(CAMINHO) || ' ' || LENGTH(FORMULARIO) || ' ' || LENGTH(USUARIOATIVO) || ' ' || LENGTH(IDORIGEM) || ' ' || LENGTH(DESCORIGEM) FROM LOGFOCO WHERE USUARIOATIVO = @p0", usuario));
            // The one-minute DATAHORA window restricts the match to the row just written.
            Assert.Equal("curto|UtilitiesBriroVia|Marcador|ANA|7|IDDUP", Banco.Valor("SELECT CONCAT_WS('|', DESCRICAO, CAMINHO, FORMULARIO, USUARIOATIVO, IDORIGEM, DESCORIGEM) FROM LOGFOCO WHERE USUARIOATIVO = 'ANA' AND DATAHORA > NOW() - INTERVAL '1 minute'"));
        }

        [Fact]
        public void CompararAdicionaItemSoQuandoMuda()
        {
            var itens = new List<ITEMLOG>();
            // Equal values, including two nulls, add no item.
            itens.CompararValorOriginalNovo("A", (int?)null, (int?)null);
            itens.CompararValorOriginalNovo("B", (int?)null, 5);
            // A short 1 compared with true counts as unchanged, while 2 against true is recorded,
            // with true printed as 1.
            itens.CompararValorOriginalNovo("C", (short?)1, true);
            itens.CompararValorOriginalNovo("D", (short?)2, true);
            itens.CompararValorOriginalNovo("E", (double?)null, 0m);
            itens.CompararValorOriginalNovo("F", (double?)null, 12.5m);
            itens.CompararValorOriginalNovo("G", (decimal?)null, 0m);
            itens.CompararValorOriginalNovo("H", 1.004m, 1.001m);
            itens.CompararValorOriginalNovo("I", "abc", "abc");
            itens.CompararValorOriginalNovo("J", null, "");

            // Decimals print with two places and a comma separator, so 12.5 becomes 12,50 and a
            // null double becomes 0,00. H differs before rounding, yet both sides print 1,00. A
            // null original beside an empty string still counts as a change.
            Assert.Equal(new[] { "B::5", "D:2:1", "F:0,00:12,50", "H:1,00:1,00", "J::" }, itens.Select(i => i.NOMECAMPO + ":" + i.VALORORIGINAL + ":" + i.VALORNOVO));
            // The description names the field, the table passed in, and the old and new values in
            // quotes.
            Assert.Equal("O valor do campo B da tabela DUPLICATA foi alterado de '' para '5'.", itens[0].getDescricaoLog("DUPLICATA"));
        }
    }
}
