using System;
using System.Xml;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace UtilitiesBriroVia.ControleXML
{
    public static class SerializadorXml
    {
        #region DESSERIALIZAR XML
        /// <summary>
        /// Loads through XmlDocument with XmlResolver set to null so external references in the
        /// input are not resolved.
        /// </summary>
        public static T deserializarXml<T>(String xml) where T : class
        {
            XmlSerializer objetoAuxiliar = new XmlSerializer(typeof(T));
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(xml);
                XmlReader xmlReader = new XmlNodeReader(xmlDocument);

                return (T)objetoAuxiliar.Deserialize(xmlReader);
            }
            catch (Exception excecao)
            {
                throw Utilitarios.lancarExcecaoInnerException(excecao);
            }

        }
        #endregion

        #region SERIALIZAR XML
        //Utf8StringWriter IMPPLEMENTA A CHAMADA DO ENCODE PARA EVITAR QUEBRAS NO GERAR DO XML QUANDO EXISTE ACENTOS
        public class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }

        //CONVERTE UM OBJETO EM XML
        public static string serializarXmlUTF8<T>(T ObjectToSerialize, string namespacePadrao)
        {

            try
            {
                XmlSerializer _XmlSerializer = new XmlSerializer(ObjectToSerialize.GetType());

                using (StringWriter _StringWriter = new Utf8StringWriter())
                {
                    _XmlSerializer.Serialize(_StringWriter, ObjectToSerialize, null);

                    string tx = _StringWriter.ToString();

                    // Both placeholder namespaces are replaced by namespacePadrao; the
                    // null-conditional keeps a null string from throwing here, though LoadXml
                    // would then fail.
                    tx = tx?.Replace("xmlns=\"NAMESPACETEMPORARIO\"", "xmlns=\"" + namespacePadrao + "\"");
                    tx = tx?.Replace("xmlns=\"NAMESPACETEMPORARIO1\"", "xmlns=\"" + namespacePadrao + "\"");

                    XmlDocument docXml = new XmlDocument();
                    docXml.LoadXml(tx);
                    // Set after LoadXml, so it does not affect how the text was parsed; InnerXml
                    // keeps the declaration written above.
                    docXml.PreserveWhitespace = true; //NECESSÁRIO PARA O ASSINADOR DO SAT
                    return docXml.InnerXml;
                }
            }
            catch (Exception excecao)
            {
                throw Utilitarios.lancarExcecaoInnerException(excecao);
            }

        }
        #endregion
    }
}
