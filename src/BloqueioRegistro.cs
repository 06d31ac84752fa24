/*
 * Creates, queries and removes per-record locks through ServicoGeral, keyed by a record id and an
 * origin text taken from the DescOrigem enum. estaBloqueado fills the enum-to-text map on first
 * use and returns the code of the user holding the lock. addBloqueio and deletarBloqueio call it
 * first, which fills the map before they read it and also decides whether they act.
 */
using CamadaDados.Servicos;
using System;
using System.Collections.Generic;

namespace UtilitiesBriroVia
{
    public class BloqueioRegistro
    {
        /// <summary>
        /// Filled once by preencherDescricoes. An origin not listed there throws
        /// KeyNotFoundException on lookup.
        /// </summary>
        private static Dictionary<DescOrigem, string> descricoes;

        public static void addBloqueio(DescOrigem descOrigem, int idOrigem, string codUsuario) {
            try
            {
                //caso ja esteja bloqueado, deixo bloqueado e deixo o outro usuario continuar
                if (string.IsNullOrEmpty(estaBloqueado(descOrigem, idOrigem)))
                {
                    // Writes only when nobody holds the lock. A lock held by another user is left
                    // as it is and no error is raised.
                    ServicoGeral sg = new ServicoGeral();
                    string descOrigemDesc = descricoes[descOrigem];
                    sg.setRegistroBloqueado(idOrigem, descOrigemDesc, codUsuario);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// caso exista bloqueio retorna o CodUsuario que esta usando
        /// caso nao, retorna null
        /// </summary>

        public static string estaBloqueado(DescOrigem descOrigem, int idOrigem)
        {
            try
            {
                preencherDescricoes();
                ServicoGeral sg = new ServicoGeral();
                string descOrigemDesc = descricoes[descOrigem];
                return sg.getRegistroBloqueadoByOrigem(idOrigem, descOrigemDesc)?.CODUSUARIO;
            }
            catch (Exception)
            {

                throw;
            }
        }

        public static void deletarBloqueio(DescOrigem descOrigem, int idOrigem)
        {
            try
            {
                if (!string.IsNullOrEmpty(estaBloqueado(descOrigem, idOrigem)))
                {
                    // Removes the lock whoever holds it, without checking the user.
                    ServicoGeral sg = new ServicoGeral();
                    string descOrigemDesc = descricoes[descOrigem];
                    sg.deleteRegistroBloqueado(idOrigem, descOrigemDesc);
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        private static void preencherDescricoes()
        {
            try
            {
                // Runs only while the map is null, so later calls reuse the same entries.
                if (descricoes == null)
                {
                    descricoes = new Dictionary<DescOrigem, string>();
                    descricoes.Add(DescOrigem.IDDUP, "IDDUP");
                    descricoes.Add(DescOrigem.IDMOV, "IDMOV");
                    descricoes.Add(DescOrigem.IDXCX, "IDXCX");
                    descricoes.Add(DescOrigem.IDBOB, "IDBOB");
                    descricoes.Add(DescOrigem.IDCLIENTEFINANCEIRO, "IDCLIENTEFINANCEIRO");
                    descricoes.Add(DescOrigem.IDCAIXAAUDIT, "IDCAIXAAUDIT");
                    descricoes.Add(DescOrigem.IDDEV, "IDDEV");
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
