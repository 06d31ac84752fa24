/*
 * Turns objects into JSON text and back through Newtonsoft.Json's JsonConvert. Each public method
 * catches any exception and throws whatever Utilitarios.lancarExcecao returns for it. The two
 * SerializarJson overloads differ only in whether null members can be dropped, and
 * DeserializarJson simply forwards to DesserializarJson.
 */
using Newtonsoft.Json;
using System;

namespace UtilitiesBriroVia.ControleJson
{
    public class SerializadorJson
    {
        public static string SerializarJson(object objetoOrigem, bool indentar)
        {
            try
            {
                Formatting tecnicaIdentar;
                if (indentar)
                {
                    tecnicaIdentar = Formatting.Indented;
                }
                else
                {
                    tecnicaIdentar = Formatting.None;
                }
                return JsonConvert.SerializeObject(objetoOrigem, tecnicaIdentar);
            }
            catch (Exception excecao)
            {

                throw Utilitarios.lancarExcecao(excecao);
            }
        }

        /// <summary>
        /// When isAceitaNulo is false, settings with NullValueHandling.Ignore drop null members, so
        /// a Nome property set to null gives {} instead of {"Nome":null}; when true, the settings
        /// stay null and nulls are written as usual.
        /// </summary>
        public static string SerializarJson(object objetoOrigem, bool indentar, bool isAceitaNulo)
        {
            try
            {
                Formatting tecnicaIdentar;
                if (indentar)
                {
                    tecnicaIdentar = Formatting.Indented;
                }
                else
                {
                    tecnicaIdentar = Formatting.None;
                }

                JsonSerializerSettings configuracaoAceitaNulo = null;
                if (!isAceitaNulo)
                {
                    configuracaoAceitaNulo = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
                }
                return JsonConvert.SerializeObject(objetoOrigem, tecnicaIdentar, configuracaoAceitaNulo);
            }
            catch (Exception excecao)
            {
                throw Utilitarios.lancarExcecao(excecao);
            }
        }

        public static T DeserializarJson<T>(String jsonString) where T : class
        {
            try
            {
                // An exception thrown here has already passed through lancarExcecao inside
                // DesserializarJson and is handed to it a second time.
                return DesserializarJson<T>(jsonString);
            }
            catch (Exception excecao)
            {
                throw Utilitarios.lancarExcecao(excecao);
            }
        }

        public static T DesserializarJson<T>(String jsonString) where T : class
        {
            try
            {
                // The class constraint lets callers receive null, for example when jsonString is
                // the literal null.
                return JsonConvert.DeserializeObject<T>(jsonString);
            }
            catch (Exception excecao)
            {
                throw Utilitarios.lancarExcecao(excecao);
            }
        }


    }
}
