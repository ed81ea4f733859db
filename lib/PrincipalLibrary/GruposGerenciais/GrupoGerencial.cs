using System;
using System.Data;
using System.Data.SqlClient;
using Csla;

namespace PrincipalLibrary.GruposGerenciais
{
    /// <summary>
    /// Grupo gerencial: reúne as unidades organizacionais e os contatos de uma empresa.
    /// </summary>
    public static partial class GrupoGerencial
    {
        /// <summary>
        /// Obtém o nome do grupo gerencial; vazio quando o grupo não existe.
        /// </summary>
        public static string ObterNome(Guid id)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = "SELECT Nome FROM Principal_GruposGerenciais WHERE Id = @Id";
                    cm.Parameters.AddWithValue("@Id", id);
                    object nome = cm.ExecuteScalar();
                    return nome == null || nome == DBNull.Value ? string.Empty : (string)nome;
                }
            }
        }
    }
}
