using CamadaDados.Modelos;
using System;
using System.Linq;

namespace CamadaDados.Servicos
{
    /// <summary>
    /// Contadores de série, bloqueio de registros e log de auditoria.
    /// </summary>
    public class ServicoGeral
    {
        public int scalarAutoIncCountByCodSerie(string codSerie)
        {
            return Convert.ToInt32(AcessoDados.escalar("SELECT COUNT(*) FROM AUTOINC WHERE CODSERIE = @codSerie", ("codSerie", codSerie)));
        }

        /// <summary>
        /// Soma um ao contador da série e devolve o novo número, num único comando.
        /// </summary>
        public int updateAutoIncByCodSerie(string codSerie)
        {
            return Convert.ToInt32(AcessoDados.escalar("UPDATE AUTOINC SET NUMERO = NUMERO + 1 WHERE CODSERIE = @codSerie RETURNING NUMERO", ("codSerie", codSerie)));
        }

        /// <summary>
        /// Igual a updateAutoIncByCodSerie, mas a série sem linha começa em 1.
        /// </summary>
        public int setAutoInc(string serie)
        {
            return Convert.ToInt32(AcessoDados.escalar("INSERT INTO AUTOINC (CODSERIE, NUMERO) VALUES (@serie, 1) " +
                "ON CONFLICT (CODSERIE) DO UPDATE SET NUMERO = AUTOINC.NUMERO + 1 RETURNING NUMERO", ("serie", serie)));
        }

        public void setRegistroBloqueado(int idOrigem, string descOrigem, string codUsuario)
        {
            AcessoDados.executar("INSERT INTO REGISTROBLOQUEADO (IDORIGEM, DESCORIGEM, CODUSUARIO) VALUES (@idOrigem, @descOrigem, @codUsuario) " +
                "ON CONFLICT (IDORIGEM, DESCORIGEM) DO UPDATE SET CODUSUARIO = EXCLUDED.CODUSUARIO",
                ("idOrigem", idOrigem), ("descOrigem", descOrigem), ("codUsuario", codUsuario));
        }

        public BD_RegistroBloqueado getRegistroBloqueadoByOrigem(int idOrigem, string descOrigem)
        {
            return AcessoDados.consultar("SELECT IDORIGEM, DESCORIGEM, CODUSUARIO FROM REGISTROBLOQUEADO WHERE IDORIGEM = @idOrigem AND DESCORIGEM = @descOrigem",
                linha => new BD_RegistroBloqueado
                {
                    IDORIGEM = linha.ler<int>("IDORIGEM"),
                    DESCORIGEM = linha.ler<string>("DESCORIGEM"),
                    CODUSUARIO = linha.ler<string>("CODUSUARIO")
                },
                ("idOrigem", idOrigem), ("descOrigem", descOrigem)).FirstOrDefault();
        }

        public void deleteRegistroBloqueado(int idOrigem, string descOrigem)
        {
            AcessoDados.executar("DELETE FROM REGISTROBLOQUEADO WHERE IDORIGEM = @idOrigem AND DESCORIGEM = @descOrigem",
                ("idOrigem", idOrigem), ("descOrigem", descOrigem));
        }

        /// <summary>
        /// Grava uma entrada do log de auditoria com a data e hora atuais.
        /// </summary>
        public void setLogFoco(string descricao, string caminho, string formulario, string usuarioAtivo, string idOrigem, string descOrigem)
        {
            AcessoDados.executar("INSERT INTO LOGFOCO (DESCRICAO, CAMINHO, FORMULARIO, USUARIOATIVO, IDORIGEM, DESCORIGEM, DATAHORA) " +
                "VALUES (@descricao, @caminho, @formulario, @usuarioAtivo, @idOrigem, @descOrigem, @dataHora)",
                ("descricao", descricao), ("caminho", caminho), ("formulario", formulario), ("usuarioAtivo", usuarioAtivo),
                ("idOrigem", idOrigem), ("descOrigem", descOrigem), ("dataHora", DateTime.Now));
        }
    }
}
