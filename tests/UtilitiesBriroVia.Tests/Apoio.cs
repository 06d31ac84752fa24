using Npgsql;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UtilitiesBriroVia.Tests
{
    /// <summary>
    /// SQL direto no banco de teste, para preparar e conferir as linhas que cada teste usa.
    /// </summary>
    static class Banco
    {
        static NpgsqlCommand comando(NpgsqlConnection conexao, string sql, object[] valores)
        {
            var cmd = new NpgsqlCommand(sql, conexao);
            for (int i = 0; i < valores.Length; i++)
                cmd.Parameters.AddWithValue("p" + i, valores[i] ?? DBNull.Value);
            return cmd;
        }

        static NpgsqlConnection abrir()
        {
            var conexao = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CamadaDados"].ConnectionString);
            conexao.Open();
            return conexao;
        }

        /// <summary>Executa o SQL; os valores entram como @p0, @p1...</summary>
        public static void Executar(string sql, params object[] valores)
        {
            using (var conexao = abrir())
            using (var cmd = comando(conexao, sql, valores))
                cmd.ExecuteNonQuery();
        }

        public static object Valor(string sql, params object[] valores)
        {
            using (var conexao = abrir())
            using (var cmd = comando(conexao, sql, valores))
                return cmd.ExecuteScalar();
        }
    }

    /// <summary>
    /// Responde diálogos modais: um timer da própria thread acha a janela aberta e age nela.
    /// </summary>
    static class Tela
    {
        /// <summary>
        /// Chama acao na primeira janela modal que abrir depois desta chamada.
        /// </summary>
        public static void Responder(Action<Form> acao)
        {
            var abertas = Application.OpenForms.Cast<Form>().ToList();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form nova = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !abertas.Contains(f) && f.Visible && f.Modal);
                if (nova != null)
                {
                    timer.Stop();
                    // Uma falha aqui fecha a janela com Abort, que o teste vê depois do ShowDialog.
                    try { acao(nova); }
                    catch (Exception) { nova.DialogResult = DialogResult.Abort; }
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Enquanto não for descartada, fecha cada caixa de mensagem que abrir e guarda "título: texto".
        /// </summary>
        public class Caixas : List<string>, IDisposable
        {
            readonly Timer timer = new Timer { Interval = 50 };

            public Caixas()
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form caixa in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        Add(caixa.Text + ": " + Campo<string>(caixa, "msgbox_text"));
                        caixa.Close();
                    }
                };
                timer.Start();
            }

            public void Dispose() => timer.Dispose();
        }

        /// <summary>Processa as mensagens da janela até a condição valer ou o tempo acabar.</summary>
        public static void Esperar(Func<bool> condicao, int milissegundos = 10000)
        {
            var limite = DateTime.Now.AddMilliseconds(milissegundos);
            while (!condicao() && DateTime.Now < limite)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public static T Campo<T>(object objeto, string nome)
        {
            return (T)objeto.GetType().GetField(nome, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(objeto);
        }
    }
}
