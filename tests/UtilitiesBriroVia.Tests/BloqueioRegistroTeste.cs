/*
 * Works on the test database's REGISTROBLOQUEADO table, emptied at the start of each test: a lock
 * is keyed by origin and id, the first user keeps it against later addBloqueio calls, and
 * deletarBloqueio releases it.
 */
using Xunit;

namespace UtilitiesBriroVia.Tests
{
    public class BloqueioRegistroTeste
    {
        [Fact]
        public void PrimeiroUsuarioFicaComOBloqueioAteSerApagado()
        {
            Banco.Executar("DELETE FROM REGISTROBLOQUEADO");

            BloqueioRegistro.addBloqueio(DescOrigem.IDMOV, 10, "ANA");
            BloqueioRegistro.addBloqueio(DescOrigem.IDMOV, 10, "BETO");
            Assert.Equal("ANA", BloqueioRegistro.estaBloqueado(DescOrigem.IDMOV, 10));
            Assert.Null(BloqueioRegistro.estaBloqueado(DescOrigem.IDDUP, 10));

            BloqueioRegistro.deletarBloqueio(DescOrigem.IDMOV, 10);
            Assert.Null(BloqueioRegistro.estaBloqueado(DescOrigem.IDMOV, 10));
        }

        [Fact]
        public void BloqueioComUsuarioVazioPodeSerTomado()
        {
            Banco.Executar("DELETE FROM REGISTROBLOQUEADO");

            // A lock saved with an empty user is not held, so the next addBloqueio takes it over.
            BloqueioRegistro.addBloqueio(DescOrigem.IDBOB, 5, "");
            BloqueioRegistro.addBloqueio(DescOrigem.IDBOB, 5, "EVA");
            Assert.Equal("EVA", BloqueioRegistro.estaBloqueado(DescOrigem.IDBOB, 5));
        }
    }
}
