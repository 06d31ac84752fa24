/*
 * Holds a property's name, a display name and its Type, all set by the constructor and writable
 * afterwards.
 */
using System;

namespace UtilitiesBriroVia.FiltroDinamico
{
    public class DadosPropriedade
    {
        public String NomePropriedade { get; set; }
        public String NomeFantasia { get; set; }
        public Type Tipo { get; set; }

        public DadosPropriedade(String nomePropriedade, String nomeFantasia, Type tipo)
        {
            this.NomePropriedade = nomePropriedade;
            this.NomeFantasia = nomeFantasia;
            this.Tipo = tipo;
        }
    }
}
