using CamadaDados.Modelos;
using System.Collections.Generic;

namespace CamadaDados.Servicos
{
    /// <summary>
    /// Listas de bairros, cidades e estados, em ordem de nome.
    /// </summary>
    public class ServicoComercial
    {
        public List<BD_Bairro> getBairroByTodos()
        {
            return AcessoDados.consultar("SELECT BAIRRO FROM BAIRRO ORDER BY BAIRRO",
                linha => new BD_Bairro { BAIRRO = linha.ler<string>("BAIRRO") });
        }

        public List<BD_Cidade> getCidadeByTodos()
        {
            return AcessoDados.consultar("SELECT NOME FROM CIDADE ORDER BY NOME",
                linha => new BD_Cidade { NOME = linha.ler<string>("NOME") });
        }

        public List<BD_Estado> getEstadoByTodos()
        {
            return AcessoDados.consultar("SELECT NOME, SIGLA FROM ESTADO ORDER BY NOME",
                linha => new BD_Estado { NOME = linha.ler<string>("NOME"), SIGLA = linha.ler<string>("SIGLA") });
        }
    }
}
