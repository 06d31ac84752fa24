/*
 * Groups tests of small value helpers: a Code128 barcode encoder, JSON and XML serializers, an XSD
 * validator, a first-failure validation collector, a caption builder for the selected companies
 * and two combo-item comparers. Each test calls the static helper directly with literal input and
 * compares the exact output text or the exception thrown.
 */
using CamadaDados.Modelos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using UtilitiesBriroVia.ControleJson;
using UtilitiesBriroVia.ControleXML;
using UtilitiesBriroVia.SelecionarEmpresas;
using Xunit;

namespace UtilitiesBriroVia.Tests
{
    public class ValoresTeste
    {
        [Fact]
        public void Code128DaInicioParesVerificadorEFim()
        {
            // Zeros: soma 105, resto 2, caractere 34. Noventa e noves: 105 + 99 × 253 = 25152, resto 20, caractere 52.
            Assert.Equal("Í" + new string(' ', 22) + "\"Î", Code128.CalcularCodigoBarra(new string('0', 44)));
            // A 44-digit input encodes as a start character, 22 characters for digit pairs, a
            // check character and an end character; a 43-digit input gives null.
            Assert.Equal("Í" + new string((char)199, 22) + "4Î", Code128.CalcularCodigoBarra(string.Concat(Enumerable.Repeat("99", 22))));
            Assert.Null(Code128.CalcularCodigoBarra(new string('0', 43)));
        }

        /// <summary>
        /// The nullable Idade lets the JSON test observe how nulls are handled.
        /// </summary>
        public class Pessoa
        {
            public string Nome { get; set; }
            public int? Idade { get; set; }
        }

        [Fact]
        public void JsonGuardaOuDeixaOsNulosEVolta()
        {
            var ana = new Pessoa { Nome = "Ana" };
            // The first flag turns on indentation and the second decides whether null properties
            // are written, with nulls written by default; indented output uses the platform
            // newline.
            Assert.Equal("{\"Nome\":\"Ana\",\"Idade\":null}", SerializadorJson.SerializarJson(ana, false));
            Assert.Equal("{\"Nome\":\"Ana\"}", SerializadorJson.SerializarJson(ana, false, false));
            Assert.Equal("{\r\n  \"Nome\": \"Ana\",\r\n  \"Idade\": null\r\n}".Replace("\r\n", Environment.NewLine), SerializadorJson.SerializarJson(ana, true, true));
            Assert.Equal(30, SerializadorJson.DeserializarJson<Pessoa>("{\"Nome\":\"Bia\",\"Idade\":30}").Idade);
            // The JSON literal null deserializes to a null object.
            Assert.Null(SerializadorJson.DesserializarJson<Pessoa>("null"));
        }

        /// <summary>
        /// Nota is serialized with this root namespace, and the test shows the output carrying the
        /// namespace passed to serializarXmlUTF8 instead.
        /// </summary>
        [XmlRoot(Namespace = "NAMESPACETEMPORARIO")]
        public class Nota
        {
            public string Descricao { get; set; }
        }

        /// <summary>
        /// NotaFinal declares the same root name with the target namespace, so it can read what
        /// serializarXmlUTF8 wrote for Nota.
        /// </summary>
        [XmlRoot("Nota", Namespace = "http://exemplo/nota")]
        public class NotaFinal
        {
            public string Descricao { get; set; }
        }

        [Fact]
        public void XmlPoeONamespaceMantemAcentosEVolta()
        {
            // The accented text stays literal in the UTF-8 output. Reading the XML back as Nota
            // fails, with a message naming the target namespace, since Nota's root declares a
            // different one.
            string xml = SerializadorXml.serializarXmlUTF8(new Nota { Descricao = "Ação" }, "http://exemplo/nota");
            Assert.Contains("xmlns=\"http://exemplo/nota\"", xml);
            Assert.Contains("<Descricao>Ação</Descricao>", xml);
            Assert.Equal("Ação", SerializadorXml.deserializarXml<NotaFinal>(xml).Descricao);
            Assert.Contains("http://exemplo/nota", Assert.ThrowsAny<Exception>(() => SerializadorXml.deserializarXml<Nota>(xml)).Message);
        }

        [Fact]
        public void ValidadorConfereOEsquema()
        {
            // The schema file sits under dados beside the test binaries; the longer description
            // fails it while the short one passes.
            string esquema = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dados", "nota.xsd");
            string valido = SerializadorXml.serializarXmlUTF8(new Nota { Descricao = "curta" }, "http://exemplo/nota");
            string invalido = SerializadorXml.serializarXmlUTF8(new Nota { Descricao = "comprida demais" }, "http://exemplo/nota");
            Assert.True(ValidadorXml.validarXml(valido, esquema, "http://exemplo/nota"));
            Assert.Throws<XmlSchemaValidationException>(() => ValidadorXml.validarXml(invalido, esquema, "http://exemplo/nota"));
            Assert.True(ValidadorXml.validarXml(invalido, esquema + ".nada", "http://exemplo/nota"));
            using (var caixas = new Tela.Caixas())
            {
                // The message variant catches the failure, shows one warning box with the
                // validation text and returns false.
                Assert.False(ValidadorXml.validarXmlComMensagem(invalido, esquema, "http://exemplo/nota"));
                Assert.StartsWith("Atenção: Diferença na validação do xml: ", Assert.Single(caixas));
            }
        }

        [Fact]
        public void ValidacaoDaAPrimeiraFalha()
        {
            // A fresh collector is valid; each false condition marks it invalid, and only the
            // first failing message is kept.
            var validacao = new Validacao();
            Assert.True(validacao.IsValido());
            validacao.AdicionarValidacao(true, "ok");
            validacao.AdicionarValidacao(false, "primeira");
            validacao.AdicionarValidacao(false, "segunda");
            Assert.False(validacao.IsValido());
            Assert.Equal("primeira", validacao.MensagemRetorno());
        }

        [Fact]
        public void TextoDaEmpresaSelecionada()
        {
            var todas = Enumerable.Range(1, 10).Select(i => new BD_Empresa { NOME = "Empresa " + i }).ToList();
            // Selecting every company gives TODAS; several give the first name plus a count of the
            // others, so three selected gives "(Mais 2)"; none gives only the prefix.
            Assert.Equal("Empresa: TODAS", SelecionadorEmpresas.GerarTextoEmpresaSelecionada(todas, todas));
            Assert.Equal("Empresa: Empresa 3 (Mais 2)", SelecionadorEmpresas.GerarTextoEmpresaSelecionada(todas.Skip(2).Take(3).ToList(), todas));
            Assert.Equal("Empresa: Empresa 1", SelecionadorEmpresas.GerarTextoEmpresaSelecionada(todas.Take(1).ToList(), todas));
            Assert.Equal("Empresa: ", SelecionadorEmpresas.GerarTextoEmpresaSelecionada(new List<BD_Empresa>(), todas));
        }

        [Fact]
        public void ItensDeComboEmOrdemComTodosPrimeiro()
        {
            var itens = new List<ItemComboBox> { new ItemComboBox("beta", "2"), new ItemComboBox("Todos", "0"), new ItemComboBox("alfa", "1"), new ItemComboBox(null, "9") };
            itens.Sort(ItemComboBox.CompareClasseAlfabetico);
            Assert.Equal(new[] { "9", "0", "1", "2" }, itens.Select(i => i.Id));
            var ids = new List<ItemComboBoxID> { new ItemComboBoxID("beta", 2), new ItemComboBoxID("alfa", 1), new ItemComboBoxID("TODOS", 0) };
            ids.Sort(ItemComboBoxID.CompareClasseAlfabetico);
            Assert.Equal(new[] { 0, 1, 2 }, ids.Select(i => i.Id));
        }
    }
}
