/*
 * Serializable holder for four description strings, one procedure text and three scope texts, each
 * a plain get/set over a private field.
 */
namespace SIV.Library.Relatorios {

[System.Serializable]
public class ProcedimentoEscopoLista {
    public string EscopoInmetroDescricao {
        get { return _escopoInmetroDescricao; }
        set { _escopoInmetroDescricao = value; }
    }
    public string EscopoDravolinDescricao {
        get { return _escopoDravolinDescricao; }
        set { _escopoDravolinDescricao = value; }
    }
    public string EscopoMELMELINDescricao {
        get { return _escopoMELMELINDescricao; }
        set { _escopoMELMELINDescricao = value; }
    }
    public string ProcedimentoDescricao {
        get { return _procedimentosDescricao; }
        set { _procedimentosDescricao = value; }
    }

    /// <summary>
    /// Fields start as empty strings, so a new instance reads back empty text rather than null
    /// until a setter assigns something else.
    /// </summary>
    private string _escopoInmetroDescricao = string.Empty;
    private string _escopoDravolinDescricao = string.Empty;
    private string _escopoMELMELINDescricao = string.Empty;
    private string _procedimentosDescricao = string.Empty;
}

}
