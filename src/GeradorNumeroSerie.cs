/*
 * Hands out the next number of a named series kept by ServicoGeral, and fails with a message
 * naming the series when it is not found.
 */
using System;
using CamadaDados.Servicos;
using CamadaDados;

namespace UtilitiesBriroVia
{
    public class GeradorNumeroSerie
    {
        public static int GerarNovoNumero(string codSerie)
        {
            try
            {
                ServicoGeral servicoGeral = new ServicoGeral();
                // The count check keeps an unknown codSerie from reaching updateAutoIncByCodSerie;
                // the NotImplementedException it raises is rewrapped by Utilitarios.lancarExcecao
                // with "GeradorNumeroSerie".
                if (servicoGeral.scalarAutoIncCountByCodSerie(codSerie) > 0)
                {
                    return servicoGeral.updateAutoIncByCodSerie(codSerie);
                }
                else
                {
                    throw new NotImplementedException("Não foi possivel gerar novo número, serie '" + codSerie + "' não encontrada.");
                }

            }
            catch (Exception ex)
            {
                throw Utilitarios.lancarExcecao(ex, "GeradorNumeroSerie");
            }
        }
    }
}
