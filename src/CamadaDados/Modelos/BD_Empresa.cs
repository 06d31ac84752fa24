namespace CamadaDados.Modelos
{
    /// <summary>
    /// Empresa selecionável nas telas.
    /// </summary>
    public class BD_Empresa
    {
        public string NOME { get; set; }
    }
}
