/*
 * Pairs a grid column name with the .NET format string that AgrupadorGrids applies to that
 * column's values.
 */
namespace UtilitiesBriroVia
{


public class CampoFormato
{
    string nome;
    string formato;

    public CampoFormato(string nome, string formato)
    {
        Nome = nome;
        Formato = formato;
    }

    public string Nome { get => nome; set => nome = value; }
    public string Formato { get => formato; set => formato = value; }
}
}
