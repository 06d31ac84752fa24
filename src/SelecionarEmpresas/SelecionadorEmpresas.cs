using CamadaDados.Modelos;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UtilitiesBriroVia.SelecionarEmpresas
{
   public static class SelecionadorEmpresas
    {
         
        public static string GerarTextoEmpresaSelecionada(List<BD_Empresa> listaEmpresaSelecionada, List<BD_Empresa> listaTodasEmpresaDisponiveis)
        {
            string NomeEmpresa = null;
            // Only the counts are compared, not which companies are selected, so a selection at
            // least as large as the available list shows "TODAS".
            if (listaEmpresaSelecionada.Count() >= listaTodasEmpresaDisponiveis.Count())
            {
                NomeEmpresa = "TODAS";
            }
            else
            {
                NomeEmpresa = listaEmpresaSelecionada.FirstOrDefault()?.NOME;
                // Example: three selected out of ten gives "Empresa: <first name> (Mais 2)"; a
                // single selection adds no suffix, and an empty one leaves the name blank.
                string QntAditional = listaEmpresaSelecionada.Count() > 1? " (Mais " + (listaEmpresaSelecionada.Count() -1).ToString() + ")": "";
                NomeEmpresa += QntAditional;
            }
            
            return "Empresa: " + NomeEmpresa;
        }

       
    }
    
}
