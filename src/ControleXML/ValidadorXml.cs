/*
 * Checks XML text against an XSD file read from disk, reading the whole document through a
 * validating XmlReader so any schema violation surfaces as XmlSchemaValidationException.
 * validarXml rethrows such violations with the target namespace stripped from the message.
 * validarXmlComMensagem turns them into a warning shown through Utilitarios.mensagemExclamacao and
 * a false result, while other errors go through Utilitarios.lancarExcecao.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;


namespace UtilitiesBriroVia.ControleXML
{
    public static class ValidadorXml
    {
        public static bool validarXmlComMensagem(string textoXML, string caminhoSchema, string namespacePadrao)
        {
            try
            {
                return validarXml(textoXML, caminhoSchema, namespacePadrao);
            }
            catch (XmlSchemaValidationException excecao)
            {
                Utilitarios.mensagemExclamacao("Diferença na validação do xml: " + excecao.Message, false);
                return false;
            }
            catch (Exception excecao)
            {
                throw Utilitarios.lancarExcecao(excecao);
            }
        }

        public static bool validarXml(string textoXML, string caminhoSchema, string namespacePadrao)
        {
            XmlReader xmlAuxiliar = null;
            try
            {
                // When no file exists at caminhoSchema, nothing is read and the method still
                // returns true.
                if (File.Exists(caminhoSchema))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.Schemas.Add(namespacePadrao, caminhoSchema);
                    settings.ValidationType = ValidationType.Schema;
                    xmlAuxiliar = XmlReader.Create(new StringReader(textoXML), settings);
                    // The loop body is empty because validation happens as Read advances; stopping
                    // early would leave later nodes unchecked.
                    while (xmlAuxiliar.Read())
                    {
                        //FEITO APENAS PARA RODAR TODO O XML
                    }
                    if (xmlAuxiliar != null)
                    {
                        xmlAuxiliar.Close();
                    }
                }
                return true;
            }
            catch (XmlSchemaValidationException excecao)
            {
                // Removes the namespace from the message so it names bare elements: with
                // namespacePadrao ns, text containing ns:item becomes item.
                string mensagem = excecao.Message.Replace("no espaço para nome '" + namespacePadrao + "'", "").Replace(namespacePadrao + ":", "");
                if (xmlAuxiliar != null)
                {
                    xmlAuxiliar.Close();
                }
                throw new XmlSchemaValidationException(mensagem, excecao);
            }
            catch (Exception excecao)
            {
                if (xmlAuxiliar != null)
                {
                    xmlAuxiliar.Close();
                }

                throw Utilitarios.lancarExcecao(excecao);
            }
        }
    }
}
