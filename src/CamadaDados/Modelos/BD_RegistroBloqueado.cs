namespace CamadaDados.Modelos
{
    /// <summary>
    /// Linha da tabela REGISTROBLOQUEADO: o usuário que bloqueou o registro de uma origem.
    /// </summary>
    public class BD_RegistroBloqueado
    {
        public int IDORIGEM { get; set; }
        public string DESCORIGEM { get; set; }
        public string CODUSUARIO { get; set; }
    }
}
