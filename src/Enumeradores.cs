/*
 * Declares the enumerations used across the library; none sets explicit values, so each member's
 * integer is its position counting from zero.
 */
namespace UtilitiesBriroVia
{
    public enum DescOrigem
    {
        IDDUP,
        IDMOV,
        IDXCX,
        IDBOB,
        IDCLIENTEFINANCEIRO,
        IDCAIXAAUDIT,
        IDDEV
    }

    /// <summary>
    /// NENHUM is 4 here; inserting a member before it shifts every stored integer after that point.
    /// </summary>
    public enum LocalAgrupamento
    {
        ACIMA,
        ABAIXO,
        ABAIXOCOMTITULO,
        AMBOS,
        NENHUM
    }

    public enum RetornoCodBarra
    {
        CODBARRA,
        DIGITAVEL,
        BARCODEFORMAT,
        CNABNOSSONUMERO,
        CNABNOSSONUMEROCORRESPONDENTE
    }

    public enum TipoDeMovimento
    {
        ORCAMENTO,
        PEDIDO,
        NOTA,
        NOTACOMPRA
    }

    /// <summary>
    /// Names shared with DescOrigem do not share numbers: IDMOV is 1 in DescOrigem but 2 here, so
    /// converting one enum to the other by integer changes the member.
    /// </summary>
    public enum TipoID
    {
        IDDUP,
        IDEXTRATO,
        IDMOV,
        IDCLIENTE,
        IDCLIENTEALVO,
        IDEDICAO,
        NUM_ORDEM_PROD,
        OV,
        O,
        OB,
        PB2,
        PR,
        PV2,
        INT,
        U,
        USP,
        PBH,
        OF1,
        BF1,
        PF1,
        QF1,
        RF1,
        SF1,
        UF1,
        CF1,
        UMF1,
        MF1,
        OF2,
        BF2,
        PF2,
        QF2,
        RF2,
        SF2,
        UF2,
        CF2,
        UMF2,
        MF2,
        BH3,
        OF3,
        BF3,
        PF3,
        QF3,
        RF3,
        SF3,
        UF3,
        CF3,
        UMF3,
        MF3,
        PF6,
        BH6,
        BH7,
        CTE001,
        DPCT7,
        BH8,
        BH9,
        BT10,
        BF11,
        MF11,
        OF11,
        PF11,
        UF11
    }
}
