namespace SIV.Library.Caracteristicas
{
    /// <summary>
    /// Remarcação do chassi (Caracteristica.ChassiTipoRemarcacao): 1-chassi remarcado.
    /// </summary>
    public enum TipoRemarcacaoChassi
    {
        SIM = 1
    }
}
