namespace SIV.Library.UsuariosBiometriaUgc
{
    /// <summary>
    /// 0 - PolegarDireito
    /// 1 - IndicadorDireito
    /// 2 - MedioDireito
    /// 3 - AnularDireito
    /// 4 - MinimoDireito
    /// 5 - MinimoEsquerdo
    /// 6 - AnularEsquerdo
    /// 7 - MedioEsquerdo
    /// 8 - IndicadorEsquerdo
    /// 9 - PolegarEsquerdo
    /// </summary>
    public enum DedoEnum
    {
        /// <summary>
        /// Implicit values 0 to 9. The right hand runs thumb to little finger, then the left hand
        /// runs little finger to thumb.
        /// </summary>
        PolegarDireito,
        IndicadorDireito,
        MedioDireito,
        AnularDireito,
        MinimoDireito,
        MinimoEsquerdo,
        AnularEsquerdo,
        MedioEsquerdo,
        IndicadorEsquerdo,
        PolegarEsquerdo
    }
}
