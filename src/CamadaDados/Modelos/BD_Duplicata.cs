namespace CamadaDados.Modelos
{
    /// <summary>
    /// Linha da tabela DUPLICATA (conta a receber).
    /// </summary>
    public class BD_Duplicata
    {
        public int IDDUP { get; set; }
        public string CNABNUMEROCORRESPONDENTE { get; set; }
    }
}
