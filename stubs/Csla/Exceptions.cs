// Stands in for CSLA.NET 3.x: the exceptions of the Csla namespace (stock and the ones the callers add).
using System;
using System.Data.SqlClient;

namespace Csla
{
    /// <summary>Falha dentro do data portal; BusinessException é a exceção original do DataPortal_XYZ.</summary>
    [Serializable]
    public partial class DataPortalException : Exception
    {
        public DataPortalException(string message, Exception ex) : base(message, ex) { }

        public Exception BusinessException { get { return InnerException; } }
    }

    /// <summary>Falha ao abrir a conexão com o banco de dados.</summary>
    [Serializable]
    public partial class DatabaseConnectionException : Exception
    {
        internal DatabaseConnectionException(SqlConnection connection, Exception ex)
            : base("Database connection failed: " + ex.Message, ex) { }
    }

    /// <summary>Falha ao executar um comando ou ler os dados retornados.</summary>
    [Serializable]
    public partial class DataReaderException : Exception
    {
        public DataReaderException(Exception ex) : base(ex.Message, ex) { }
    }

    /// <summary>Regra do banco de dados violada (restrição, concorrência, mensagem de procedure).</summary>
    [Serializable]
    public partial class DatabaseValidationException : Exception
    {
        public DatabaseValidationException(string message) : base(message) { }
    }

    /// <summary>O registro pedido não existe.</summary>
    [Serializable]
    public partial class RowNotFoundException : Exception
    {
        public RowNotFoundException() : base("Row not found") { }
    }
}

namespace Csla.Validation
{
    /// <summary>Objeto inválido não pode ser salvo.</summary>
    [Serializable]
    public partial class ValidationException : Exception
    {
        public ValidationException(string message) : base(message) { }
    }
}
