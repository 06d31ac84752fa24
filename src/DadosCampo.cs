/*
 * Holds the rules for one input field: its name, an optional display name, the minimum number of
 * characters and whether it is required. The three-argument constructor leaves NomeFantasia null.
 * Both constructors set values through the properties, which only wrap the backing fields.
 */
namespace UtilitiesBriroVia
{
    public class DadosCampo
    {
        string nome;
        string nomeFantasia;
        int minCaracter;
        bool isObrigatorio;

        public DadosCampo(string nome, int minCaracter, bool isObrigatorio)
        {
            Nome = nome;
            MinCaracter = minCaracter;
            IsObrigatorio = isObrigatorio;
        }

        public DadosCampo(string nome, string nomeFantasia, int minCaracter, bool isObrigatorio)
        {
            Nome = nome;
            NomeFantasia = nomeFantasia;
            MinCaracter = minCaracter;
            IsObrigatorio = isObrigatorio;
        }

        public string Nome { get => nome; set => nome = value; }
        public string NomeFantasia { get => nomeFantasia; set => nomeFantasia = value; }
        public int MinCaracter { get => minCaracter; set => minCaracter = value; }
        public bool IsObrigatorio { get => isObrigatorio; set => isObrigatorio = value; }
    }
}
