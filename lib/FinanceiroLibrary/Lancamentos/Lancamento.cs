/*
 * Editable CSLA business object for a financial entry, loaded in bulk by service order number.
 * GetByNumeroOS queries table Lancamentos by the linked order and the source system's code. It
 * fills each object's fields directly and calls MarkOld, so CSLA treats the object as an existing,
 * unchanged record. Only ValorDescontos can be changed. Errors are caught and returned in the
 * Mensagem.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;

namespace FinanceiroLibrary.Lancamentos
{
    /// <summary>
    /// Lançamento financeiro (tabela Lancamentos) visto pela biblioteca financeira: os valores de
    /// um lançamento vinculado a uma ordem de serviço de um sistema de origem.
    /// </summary>
    [Serializable()]
    public partial class Lancamento : BusinessBase<Lancamento>
    {
        private int _id;
        private decimal _valor;
        private decimal _valorBruto;
        private decimal _valorDescontos;

        /// <summary>
        /// Marks Id as primary key and identity for data binding.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id { get { return _id; } }

        public decimal Valor { get { return _valor; } }

        public decimal ValorBruto { get { return _valorBruto; } }

        public decimal ValorDescontos
        {
            get { return _valorDescontos; }
            set
            {
                // Assigning the same value does nothing, so the object stays unchanged and
                // PropertyHasChanged is not called.
                if (!_valorDescontos.Equals(value))
                {
                    _valorDescontos = value;
                    PropertyHasChanged("ValorDescontos");
                }
            }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        private Lancamento() { /* require use of factory methods */ }

        /// <summary>
        /// Lançamentos da ordem de serviço numeroOS do sistema de origem; com somenteAtivos, os
        /// cancelados (StatusLancamento 'C') ficam de fora.
        /// </summary>
        public static Mensagem GetByNumeroOS(string numeroOS, out List<Lancamento> lancamentos, LancamentoSistemasEnum sistema, bool somenteAtivos)
        {
            Mensagem mensagem = new Mensagem();
            // The list is created before the query, so a failure returns an empty list, never
            // null.
            lancamentos = new List<Lancamento>();
            try
            {
                using (SqlConnection cn = new SqlConnection(PrincipalLibrary.Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        cm.CommandType = CommandType.Text;
                        // Example: with somenteAtivos true, the SQL gains AND StatusLancamento <>
                        // 'C', which leaves out cancelled entries. Rows come ordered by Id.
                        cm.CommandText = "SELECT Id, Valor, ValorBruto, ValorDescontos FROM Lancamentos " +
                            "WHERE OsVinculada = @OsVinculada AND Sistema = @Sistema" +
                            (somenteAtivos ? " AND StatusLancamento <> 'C'" : string.Empty) + " ORDER BY Id";
                        // numeroOS must be numeric text, and a null converts to 0. Non-numeric
                        // text makes Convert.ToInt32 throw, and that error comes back in the
                        // Mensagem with the list still empty.
                        cm.Parameters.AddWithValue("@OsVinculada", Convert.ToInt32(numeroOS));
                        // The source system is stored as its code; for example, SisLit is sent as
                        // L.
                        cm.Parameters.AddWithValue("@Sistema", LancamentoSistemasListValue.GetCodigo(sistema));
                        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                        {
                            while (dr.Read())
                            {
                                Lancamento lancamento = new Lancamento();
                                lancamento._id = dr.GetInt32("Id");
                                lancamento._valor = dr.GetDecimal("Valor");
                                lancamento._valorBruto = dr.GetDecimal("ValorBruto");
                                lancamento._valorDescontos = dr.GetDecimal("ValorDescontos");
                                // Marks the object as existing and clean rather than new.
                                lancamento.MarkOld();
                                lancamentos.Add(lancamento);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
    }
}
