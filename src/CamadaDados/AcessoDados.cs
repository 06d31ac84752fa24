using Npgsql;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;

namespace CamadaDados
{
    /// <summary>
    /// Acesso ao PostgreSQL: cada chamada abre a sua conexão e a fecha ao terminar, assim as
    /// chamadas feitas dentro de um TransactionScope participam da mesma transação.
    /// A conexão vem do connectionStrings "CamadaDados" do config do programa em execução.
    /// </summary>
    internal static class AcessoDados
    {
        private static NpgsqlCommand criarComando(NpgsqlConnection conexao, string sql, (string nome, object valor)[] parametros)
        {
            NpgsqlCommand comando = new NpgsqlCommand(sql, conexao);
            foreach (var parametro in parametros)
            {
                comando.Parameters.AddWithValue(parametro.nome, parametro.valor ?? DBNull.Value);
            }
            return comando;
        }

        private static NpgsqlConnection abrirConexao()
        {
            NpgsqlConnection conexao = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CamadaDados"].ConnectionString);
            conexao.Open();
            return conexao;
        }

        public static int executar(string sql, params (string nome, object valor)[] parametros)
        {
            using (NpgsqlConnection conexao = abrirConexao())
            using (NpgsqlCommand comando = criarComando(conexao, sql, parametros))
            {
                return comando.ExecuteNonQuery();
            }
        }

        public static object escalar(string sql, params (string nome, object valor)[] parametros)
        {
            using (NpgsqlConnection conexao = abrirConexao())
            using (NpgsqlCommand comando = criarComando(conexao, sql, parametros))
            {
                return comando.ExecuteScalar();
            }
        }

        public static List<T> consultar<T>(string sql, Func<IDataRecord, T> montar, params (string nome, object valor)[] parametros)
        {
            List<T> lista = new List<T>();
            using (NpgsqlConnection conexao = abrirConexao())
            using (NpgsqlCommand comando = criarComando(conexao, sql, parametros))
            using (NpgsqlDataReader leitor = comando.ExecuteReader())
            {
                while (leitor.Read())
                {
                    lista.Add(montar(leitor));
                }
            }
            return lista;
        }

        /// <summary>
        /// Valor da coluna, ou o padrão do tipo quando a coluna é nula.
        /// </summary>
        public static T ler<T>(this IDataRecord registro, string coluna)
        {
            object valor = registro[coluna];
            return valor is DBNull ? default(T) : (T)valor;
        }
    }
}
