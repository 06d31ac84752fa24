/*
 * Records audit log entries through ServicoGeral.setLogFoco and builds lists of changed fields for
 * those entries. The addLog overloads all lead into the six-string overload. On the way, int ids
 * become strings and a Type is split into its namespace and name. That last overload shortens the
 * text fields before the service call. Each level wraps a failure in a new Exception prefixed
 * "Erro ao inserir LOG: ", so an error from setLogFoco can carry the prefix up to three times. The
 * CompararValorOriginalNovo extensions add an ITEMLOG to the list only when the old and new values
 * differ, and ITEMLOG.getDescricaoLog turns one item into a sentence.
 */
using CamadaDados.Servicos;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Management;
using System.Windows.Forms;

namespace UtilitiesBriroVia
{
    public static class GeradorLogs
    {
        /// <summary>
        /// Passes through the Type overload and then the string-path overload, so an error here is
        /// wrapped at three levels.
        /// </summary>
        public static void addLog(string descricao, Type tipoFormulario, string usuarioAtivo, int idOrigem, string descOrigem)
        {
            try
            {
                addLog(descricao, tipoFormulario, usuarioAtivo, idOrigem.ToString(), descOrigem);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao inserir LOG: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Type.Namespace is null for a type declared outside any namespace, and that null reaches
        /// the truncation steps unchanged.
        /// </summary>
        public static void addLog(string descricao, Type tipoFormulario, string usuarioAtivo, string idOrigem, string descOrigem)
        {
            try
            {
                addLog(descricao, tipoFormulario.Namespace, tipoFormulario.Name, usuarioAtivo, idOrigem, descOrigem);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao inserir LOG: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Turns the int id into a string; the id itself is never shortened.
        /// </summary>
        public static void addLog(string descricao, string caminho, string formulario, string usuarioAtivo, int idOrigem, string descOrigem)
        {
            try
            {
                addLog(descricao, caminho, formulario, usuarioAtivo, idOrigem.ToString(), descOrigem);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao inserir LOG: " + ex.Message, ex);
            }
        }

        public static void addLog(string descricao, string caminho, string formulario, string usuarioAtivo, string idOrigem, string descOrigem)
        {
            try
            {
                ServicoGeral serGeral = new ServicoGeral();

                // With ?. a null field gives a null length, so the test is false and null passes
                // on as is. A 300-character description keeps its first 250 characters.
                if (descricao?.Length > 250)
                {
                    descricao = descricao.Substring(0, 250);
                }

                if (caminho?.Length > 80)
                {
                    caminho = caminho.Substring(0, 80);
                }

                if (formulario?.Length > 30)
                {
                    formulario = formulario.Substring(0, 30);
                }

                if (descOrigem?.Length > 15)
                {
                    descOrigem = descOrigem.Substring(0, 15);
                }

                // usuarioAtivo and idOrigem reach the service at their full length.
                serGeral.setLogFoco(descricao, caminho, formulario, usuarioAtivo, idOrigem, descOrigem);
            }
            catch (Exception exc)
            {
                throw new Exception("Erro ao inserir LOG: " + exc.Message, exc);
            }
        }

        public static void CompararValorOriginalNovo(this List<ITEMLOG> listaItemLog, string nomeCampo, int? valorOriginal, int? valorNovo)
        {
            try
            {
                // A null on one side and a value on the other counts as a change. A null int?
                // becomes an empty string when logged.
                if (valorOriginal != valorNovo)
                {
                    listaItemLog.adicionarItemCompararOriginalNovo(nomeCampo, valorOriginal.ToString(), valorNovo.ToString());
                }
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }

        public static void CompararValorOriginalNovo(this List<ITEMLOG> listaItemLog, string nomeCampo, short? valorOriginal, bool valorNovo)
        {
            try
            {
                // Convert.ToInt16 maps true to 1 and false to 0. A null original compared with
                // false counts as a change and is logged as null against "0".
                short valorNovoShort = Convert.ToInt16(valorNovo);

                if (valorOriginal != valorNovoShort)
                {
                    listaItemLog.adicionarItemCompararOriginalNovo(nomeCampo, (valorOriginal.HasValue ? valorOriginal.Value.ToString() : null), valorNovoShort.ToString());
                }
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }

        public static void CompararValorOriginalNovo(this List<ITEMLOG> listaItemLog, string nomeCampo, double? valorOriginal, decimal valorNovo)
        {
            try
            {
                // GetValueOrDefault turns a null original into 0, so null against 0 is never
                // logged as a change.
                decimal valorOriginalDecimal = Utilitarios.ToDecimal(valorOriginal.GetValueOrDefault());

                CompararValorOriginalNovo(listaItemLog, nomeCampo, valorOriginalDecimal, valorNovo);
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }

        public static void CompararValorOriginalNovo(this List<ITEMLOG> listaItemLog, string nomeCampo, decimal? valorOriginal, decimal valorNovo)
        {
            try
            {
                // As above, a null original counts as 0 before the comparison.
                decimal valorOriginalDecimal = valorOriginal.GetValueOrDefault();

                CompararValorOriginalNovo(listaItemLog, nomeCampo, valorOriginalDecimal, valorNovo);
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }

        public static void CompararValorOriginalNovo(this List<ITEMLOG> listaItemLog, string nomeCampo, decimal valorOriginal, decimal valorNovo)
        {
            try
            {
                if (valorOriginal != valorNovo)
                {
                    // The raw values are compared but shown with two decimals in the current
                    // culture. For example, 1.001 against 1.002 is logged, yet both sides read
                    // "1.00".
                    listaItemLog.adicionarItemCompararOriginalNovo(nomeCampo, valorOriginal.ToString("N2"), valorNovo.ToString("N2"));
                }
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }

        public static void CompararValorOriginalNovo(this List<ITEMLOG> listaItemLog, string nomeCampo, string valorOriginal, string valorNovo)
        {
            try
            {
                // String inequality is ordinal. null against "" counts as a change, and so does a
                // difference only in letter case.
                if (valorOriginal != valorNovo)
                {
                    listaItemLog.adicionarItemCompararOriginalNovo(nomeCampo, valorOriginal, valorNovo);
                }
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }

        /// <summary>
        /// Every public comparer adds its entry through this helper, so an ITEMLOG is only ever
        /// built here.
        /// </summary>
        private static void adicionarItemCompararOriginalNovo(this List<ITEMLOG> listaItemLog, string nomeCampo, string valorOriginal, string valorNovo)
        {
            try
            {
                listaItemLog.Add(new ITEMLOG
                {
                    NOMECAMPO = nomeCampo,
                    VALORORIGINAL = valorOriginal,
                    VALORNOVO = valorNovo
                });
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }
    }

    /// <summary>
    /// Holds one changed field: the field name and its old and new values as text.
    /// </summary>
    public class ITEMLOG
    {
        public string NOMECAMPO { get; set; }
        public string VALORORIGINAL { get; set; }
        public string VALORNOVO { get; set; }

        public string getDescricaoLog(string nomeTabela)
        {
            try
            {
                // A null part joins as empty text. For example, field X in table T going from ''
                // to '5' gives "O valor do campo X da tabela T foi alterado de '' para '5'."
                return "O valor do campo " + NOMECAMPO + " da tabela " + nomeTabela + " foi alterado de '" + VALORORIGINAL + "' para '" + VALORNOVO + "'.";
            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, null);
            }
        }
    }
}
