/*
 * Tests ID and serial-number generation on the AUTOINC table, which the constructor empties
 * because xUnit creates a new instance for each test. Covers per-series counters, the mapping
 * between TipoID values and series codes, and advancing an existing series while refusing an
 * unknown one.
 */
using System;
using Xunit;

namespace UtilitiesBriroVia.Tests
{
    public class SeriesTeste
    {
        public SeriesTeste()
        {
            Banco.Executar("DELETE FROM AUTOINC");
        }

        [Fact]
        public void GerarIDDaNumerosSeguidosPorSerie()
        {
            // Each TipoID keeps its own counter starting at 1; the stored OV row holds the last
            // number handed out, 2, under its series code.
            Assert.Equal(1, GerarID.gerarNovo(TipoID.OV));
            Assert.Equal(2, GerarID.gerarNovo(TipoID.OV));
            Assert.Equal(1, GerarID.gerarNovo(TipoID.IDDUP));
            Assert.Equal(2, Banco.Valor("SELECT NUMERO FROM AUTOINC WHERE CODSERIE = 'OV 000000'"));
        }

        [Fact]
        public void GetTipoSerieVaiEVoltaEntreTipoESerie()
        {
            // IDDUP maps to the series code IDLAN and back, so passing the enum name itself as a
            // code throws.
            Assert.Equal("IDLAN", GerarID.getTipoSerie(TipoID.IDDUP));
            Assert.Equal(TipoID.IDDUP, GerarID.getTipoSerie("IDLAN"));
            Assert.Equal(TipoID.OV, GerarID.getTipoSerie(GerarID.getTipoSerie(TipoID.OV)));
            Assert.Equal("Não foi possível encontrar o tipo pela serie (IDDUP).", Assert.Throws<Exception>(() => GerarID.getTipoSerie("IDDUP")).Message);
        }

        [Fact]
        public void GeradorNumeroSerieAvancaSerieExistenteERecusaDesconhecida()
        {
            Banco.Executar("INSERT INTO AUTOINC (CODSERIE, NUMERO) VALUES ('NFE', 41)");
            // A series stored at 41 yields 42 and then 43; an unknown code throws and creates no
            // row.
            Assert.Equal(42, GeradorNumeroSerie.GerarNovoNumero("NFE"));
            Assert.Equal(43, GeradorNumeroSerie.GerarNovoNumero("NFE"));
            var erro = Assert.Throws<Exception>(() => GeradorNumeroSerie.GerarNovoNumero("XYZ"));
            Assert.Equal("GeradorNumeroSerie: Não foi possivel gerar novo número, serie 'XYZ' não encontrada.", erro.Message);
            Assert.Equal(0L, Banco.Valor("SELECT COUNT(*) FROM AUTOINC WHERE CODSERIE = 'XYZ'"));
        }
    }
}
