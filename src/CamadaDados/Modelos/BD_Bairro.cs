namespace CamadaDados.Modelos
{
    /// <summary>
    /// Linha da tabela BAIRRO.
    /// </summary>
    public class BD_Bairro
    {
        public string BAIRRO { get; set; }
    }
}
