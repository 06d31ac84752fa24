namespace CamadaDados.Modelos
{
    /// <summary>
    /// Linha da tabela CNABNUMEROCORRESPONDENTE: faixa de números que o banco cedeu à empresa.
    /// </summary>
    public class BD_CnabNumeroCorrespondente
    {
        public int IDNUMEROCORRESPONDENTE { get; set; }
        public long NUMEROINICIO { get; set; }
        public long? NUMEROATUAL { get; set; }
    }
}
