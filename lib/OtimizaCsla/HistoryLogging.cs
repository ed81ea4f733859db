using System;

namespace OtimizaCsla.HistoryLogging
{
    /// <summary>Operação registrada no histórico.</summary>
    public enum OperationTypes
    {
        Insert,
        Update,
        Delete
    }

    /// <summary>Objeto cujas alterações são registradas no histórico.</summary>
    public partial interface IHistoryLogging
    {
    }

    /// <summary>Chaves gravadas na coluna Operacao do histórico para cada operação.</summary>
    public static partial class OperationTypeListValue
    {
        /// <summary>"I" (inclusão), "A" (alteração) ou "E" (exclusão).</summary>
        public static string GetKey(OperationTypes operationType)
        {
            switch (operationType)
            {
                case OperationTypes.Insert: return "I";
                case OperationTypes.Update: return "A";
                default: return "E";
            }
        }
    }
}
