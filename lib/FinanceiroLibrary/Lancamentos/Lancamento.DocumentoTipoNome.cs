/*
 * Adds to Lancamento a document type that is read by Id from table Lancamentos on first access and
 * then kept in the instance.
 */
using System.Data;
using System.Data.SqlClient;

namespace FinanceiroLibrary.Lancamentos
{
    public partial class Lancamento
    {
        /// <summary>
        /// Null means not yet loaded.
        /// </summary>
        private string _documentoTipoNome;

        /// <summary>Nome do tipo de documento (forma de pagamento) do lançamento, lido na primeira consulta.</summary>
        public string DocumentoTipoNome
        {
            get
            {
                if (_documentoTipoNome == null)
                {
                    using (SqlConnection cn = new SqlConnection(PrincipalLibrary.Database.MELMELINConnection))
                    {
                        cn.Open();
                        using (SqlCommand cm = cn.CreateCommand())
                        {
                            cm.CommandType = CommandType.Text;
                            cm.CommandText = "SELECT DocumentoTipo FROM Lancamentos WHERE Id = @Id";
                            // Uses the Id set when the entry was loaded, as by GetByNumeroOS.
                            cm.Parameters.AddWithValue("@Id", _id);
                            // Convert.ToString turns a missing row or NULL into an empty string,
                            // so a value is always cached and the query runs at most once per
                            // instance.
                            _documentoTipoNome = System.Convert.ToString(cm.ExecuteScalar());
                        }
                    }
                }
                return _documentoTipoNome;
            }
        }
    }
}
