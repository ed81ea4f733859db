namespace SIV.Library.RQA.Projetos
{
    /// <summary>
    /// Tipos de Validades do Projeto
    /// 0 - dias,
    /// 1 - meses,
    /// 2 - anos
    /// </summary>
    public enum RQAValidadeProjetoEnum
    {
        /// <summary>
        /// Meses and Anos take implicit values 1 and 2.
        /// </summary>
        Dias = 0,
        Meses,
        Anos
    }
}
