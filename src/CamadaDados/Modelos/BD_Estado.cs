namespace CamadaDados.Modelos
{
    /// <summary>
    /// Linha da tabela ESTADO.
    /// </summary>
    public class BD_Estado
    {
        public string NOME { get; set; }
        public string SIGLA { get; set; }
    }
}
