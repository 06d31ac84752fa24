namespace CamadaDados.Modelos
{
    /// <summary>
    /// Linha da tabela BANCO.
    /// </summary>
    public class BD_Banco
    {
        public int IDBANCO { get; set; }
    }
}
