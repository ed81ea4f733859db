using System;

namespace OtimizaCoreSF
{
    /// <summary>
    /// Tipo da mensagem: sucesso (sem texto de erro), erro ou defeito (falha de programação, ex. argumento nulo).
    /// </summary>
    public enum MensagemTipo
    {
        Sucesso,
        Erro,
        Defeito
    }

    /// <summary>
    /// Resultado dos métodos Try* (TryGet, TryNew, TrySave, TryDelete...): uma mensagem sem descrição
    /// significa sucesso; com descrição, carrega o texto do erro e, quando houver, a exceção de origem.
    /// </summary>
    [Serializable]
    public partial class Mensagem
    {
        #region Atributos e Propriedades

        private string _descricao = string.Empty;
        private Exception _exception;
        private string _stackTrace = string.Empty;
        private MensagemTipo _mensagemTipo = MensagemTipo.Erro;

        /// <summary>Verdadeiro quando não há texto de erro.</summary>
        public bool Sucesso
        {
            get { return string.IsNullOrEmpty(_descricao); }
        }

        /// <summary>Texto da mensagem (vazio em caso de sucesso).</summary>
        public string Descricao
        {
            get { return _descricao; }
        }

        /// <summary>Exceção que originou a mensagem, se houver.</summary>
        public Exception Exception
        {
            get { return _exception; }
        }

        /// <summary>Pilha de chamadas da exceção de origem (vazia sem exceção).</summary>
        public string StackTrace
        {
            get { return _stackTrace; }
        }

        /// <summary>Sucesso quando não há texto; senão o tipo dado na criação (Erro por padrão).</summary>
        public MensagemTipo MensagemTipo
        {
            get { return Sucesso ? MensagemTipo.Sucesso : _mensagemTipo; }
        }

        #endregion

        #region Construtores

        /// <summary>Mensagem de sucesso.</summary>
        public Mensagem()
        {
        }

        /// <summary>Mensagem de erro com a descrição informada.</summary>
        public Mensagem(string descricao)
            : this(descricao, null)
        {
        }

        /// <summary>Mensagem de erro com a descrição e a exceção de origem.</summary>
        public Mensagem(string descricao, Exception exception)
        {
            _descricao = descricao ?? string.Empty;
            _exception = exception;
            if (exception != null && exception.StackTrace != null)
                _stackTrace = exception.StackTrace;
        }

        protected Mensagem(string descricao, MensagemTipo mensagemTipo)
            : this(descricao, null)
        {
            _mensagemTipo = mensagemTipo;
        }

        #endregion

        public override string ToString()
        {
            return _descricao;
        }
    }
}
