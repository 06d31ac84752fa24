/*
 * Collects validation results as flag-and-message pairs in the order they are added. IsValido
 * reports overall success and MensagemRetorno gives the first failure's message, so all checks are
 * added first and queried afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UtilitiesBriroVia
{
    public class Validacao
    {
        List<DadosValidacao> _listaDadosValidacao;
        public Validacao()
        {
            _listaDadosValidacao = new List<DadosValidacao>();
        }

        public void AdicionarValidacao(bool isValido, string mensagem)
        {
            _listaDadosValidacao.Add(new DadosValidacao(isValido, mensagem));
        }

        public bool IsValido()
        {
            // An empty list counts as valid; a single false entry among any number of true ones
            // makes the whole result invalid.
            if(_listaDadosValidacao.Count(row => row.IsValido == false) > 0)
            {
                return false;
            }

            return true;
        }

        public string MensagemRetorno()
        {
            // Returns null when nothing has failed.
            return _listaDadosValidacao.FirstOrDefault(row => row.IsValido == false)?.Mensagem;
        }

        class DadosValidacao
        {
            public bool IsValido { get; private set; }
            public string Mensagem { get; private set; }

            public DadosValidacao(bool isValido, string mensagem)
            {
                IsValido = isValido;
                Mensagem = mensagem;
            }
        }
        
    }
}
