namespace CamadaDados.Modelos
{
    /// <summary>
    /// Linha da tabela CIDADE.
    /// </summary>
    public class BD_Cidade
    {
        public string NOME { get; set; }
    }
}
