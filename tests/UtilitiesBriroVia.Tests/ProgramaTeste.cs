/*
 * Two integration checks. One starts the CamadaDados executable under mono, sends it a single
 * character and checks that its console output begins with "Pronto - ". The other seeds the state,
 * city and neighbourhood tables, then checks the possible values that a filter parameter loads for
 * each special type.
 */
using System.Diagnostics;
using System.IO;
using UtilitiesBriroVia.FiltroDinamico;
using System.Linq;
using Xunit;

namespace UtilitiesBriroVia.Tests
{
    public class ProgramaTeste
    {
        [Fact]
        public void ConsoleDaCamadaDadosMostraPronto()
        {
            var inicio = new ProcessStartInfo("mono", Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "CamadaDados.exe"))
            { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            using (var programa = Process.Start(inicio))
            {
                programa.StandardInput.Write("x");
                programa.StandardInput.Close();
                // Output is read to the end before WaitForExit, so the child cannot block on a
                // full output pipe while the test waits up to 20 seconds.
                string saida = programa.StandardOutput.ReadToEnd();
                Assert.True(programa.WaitForExit(20000));
                Assert.StartsWith("Pronto - ", saida);
            }
        }

        [Fact]
        public void TiposEspeciaisLeemBairroCidadeEEstadoDoBanco()
        {
            // Emptying the three tables first keeps the expected lists exact.
            Banco.Executar("DELETE FROM ESTADO; DELETE FROM CIDADE; DELETE FROM BAIRRO");
            Banco.Executar("INSERT INTO ESTADO (SIGLA, NOME) VALUES ('SP', 'São Paulo'), ('AC', 'Acre')");
            Banco.Executar("INSERT INTO CIDADE (NOME) VALUES ('Santos'), ('Campinas')");
            Banco.Executar("INSERT INTO BAIRRO (BAIRRO) VALUES ('Centro'), ('Boqueirão')");

            // Builds a string filter parameter of the given special type and renders its loaded
            // values as Text=Id pairs, in the order they are returned.
            string valores(ParametroFiltro.TiposEspeciais tipo) =>
                string.Join(",", new ParametroFiltro("C", "C", typeof(string), null, null, tipo).ValoresPossiveis.Select(v => v.Texto + "=" + v.Id));
            // States come back sorted by name with their abbreviation as Id; cities and
            // neighbourhoods come back sorted by name, using the name as both text and Id.
            Assert.Equal("Acre=AC,São Paulo=SP", valores(ParametroFiltro.TiposEspeciais.ESTADO));
            Assert.Equal("Campinas=Campinas,Santos=Santos", valores(ParametroFiltro.TiposEspeciais.CIDADE));
            Assert.Equal("Boqueirão=Boqueirão,Centro=Centro", valores(ParametroFiltro.TiposEspeciais.BAIRRO));
        }
    }
}
