/*
 * Loads every inspection of one service into a read-only list and answers questions about the
 * vehicle's situation from their statuses. GetInspecaoListInfo sends a FilterCriteria through the
 * CSLA DataPortal, which calls DataPortal_Fetch. That method opens the connection, and
 * ExecuteFetch then runs the GetInspecoes procedure and adds one InspecaoChildInfo per row. Each
 * query property walks the items in list order and reads Status, which may re-evaluate an open
 * inspection and look up its subgroup validity.
 */
#region

using System;
using System.Data;
using System.Data.SqlClient;
using CoreLibrary;
using Csla;
using Csla.Data;
using Otimiza;
using SIV.Library.Servicos;
using Database = SIV.Library.Database;

#endregion

namespace SIV.Library.Inspecoes
{
    [Serializable]
    public class InspecaoListInfo : ReadOnlyListBase<InspecaoListInfo, InspecaoChildInfo>
    {
        #region Construtores

        /// <summary>
        /// Private so that lists are built only through the DataPortal factory.
        /// </summary>
        private InspecaoListInfo()
        {
        }

        #endregion

        #region Metodos de obtenção de dados

        public static InspecaoListInfo GetInspecaoListInfo(int servicoId)
        {
            return DataPortal.Fetch<InspecaoListInfo>(new FilterCriteria(servicoId));
        }

        #endregion

        #region Acesso a dados

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are switched off and the list is made writable so that Add can run
            // during loading; both settings are restored after the connection is disposed.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failed Open is rethrown as DatabaseConnectionException, which carries the
                    // connection and the original error.
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetInspecoes";
                cm.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);

                // Each row becomes one child in the order the procedure returns it;
                // UltimaInspecaoRealizada depends on that order.
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                        Add(InspecaoChildInfo.GetInspecaoChildInfo(dr));
                }
            }
        }

        #endregion

        #region Avaliação de situação para colocação como Autorizado

        public bool PermiteVincularAutorizacao
        {
            get
            {
                // An empty list allows the link. Otherwise any EmCorrecao or Reprovada inspection
                // forbids it at once, and at least one Aberta inspection is required: Vencida plus
                // Aberta gives true, Aprovada alone gives false, Aberta plus Reprovada gives
                // false.
                if (Count == 0)
                    return true;

                var aberta = false;

                foreach (var inspecao in this)
                {
                    if (inspecao.Status == StatusInspecao.Aberta)
                        aberta = true;

                    if (inspecao.Status == StatusInspecao.EmCorrecao ||
                        inspecao.Status == StatusInspecao.Reprovada)
                        return false;
                }

                return aberta;
            }
        }


        public bool NenhumaInspecaoExecutada
        {
            get
            {
                // True when no item is Aberta, including for an empty list; this is always the
                // opposite of InspecaoAberta.
                foreach (var inspecao in this)
                {
                    if (inspecao.Status == StatusInspecao.Aberta)
                        return false;
                }


                return true;
            }
        }

        public bool InspecaoAberta
        {
            get
            {
                foreach (var inspecao in this)
                {
                    if (inspecao.Status == StatusInspecao.Aberta)
                        return true;
                }

                return false;
            }
        }

        public bool InspecaoEmCorrecao
        {
            get
            {
                foreach (var inspecao in this)
                {
                    if (inspecao.Status == StatusInspecao.EmCorrecao)
                        return true;
                }

                return false;
            }
        }
        ///
        /// Retorna a condição do veículo.
        /// 
        /// Se existir alguma inspeção reprovada e as demais estiverem canceladas
        /// retorna true.
        /// 
        /// Se existir alguma inspeção reprovada e as demais não estiverem canceladas
        /// retorna false.
        /// 
        /// 
        public bool VeiculoReprovadoAguardandoRetorno
        {
            get
            {
                var existeReprovado = false;

                foreach (var inspecao in this)
                {
                    if (inspecao.Status == StatusInspecao.Reprovada)
                        existeReprovado = true;

                    // Vencida is accepted alongside Cancelada; any other non-Reprovada status
                    // returns false at once, and an empty list gives false because no Reprovada
                    // was seen.
                    if ((inspecao.Status != StatusInspecao.Reprovada) &&
                        (inspecao.Status != StatusInspecao.Cancelada) &&
                        (inspecao.Status != StatusInspecao.Vencida))
                        return false;
                }

                return existeReprovado;
            }
        }

        public bool InspecaoRetornoVeiculoReprovado
        {
            get
            {
                // True only when at least one Reprovada and at least one Aberta, EmCorrecao or
                // Vencida inspection both exist. For example, Reprovada plus Vencida gives true,
                // and Reprovada alone gives false.
                var existeReprovado = false;
                var existeStatus = false;
                foreach (var inspecao in this)
                {
                    if (inspecao.Status == StatusInspecao.Reprovada)
                        existeReprovado = true;

                    if ((inspecao.Status == StatusInspecao.Aberta) ||
                        (inspecao.Status == StatusInspecao.EmCorrecao) ||
                        (inspecao.Status == StatusInspecao.Vencida))
                        existeStatus = true;
                }

                return existeReprovado && existeStatus;
            }
        }

        public bool ExisteInspecaoAprovada
        {
            get
            {
                foreach (var inspecao in this)
                {
                    if (inspecao.Status == StatusInspecao.Aprovada)
                        return true;
                }
                return false;
            }
        }

        public bool ExisteInspecaoValida
        {
            get
            {
                // An empty list gives false; otherwise the result is true as soon as any
                // inspection is not Vencida, including Reprovada or Cancelada ones.
                if (Count == 0)
                    return false;

                foreach (var inspecao in this)
                {
                    if (inspecao.Status != StatusInspecao.Vencida)
                        return true;
                }

                return false;
            }
        }


        /// <summary>
        /// Verifica se a inspeção a que o parametro pertence é a última, se for o caso,
        /// pode ser cancelada
        /// </summary>
        public bool UltimaInspecaoRealizada(Int32 inspecaoId)
        {
            // Only the first item is compared, so the first row returned is taken as the latest;
            // an empty list gives true for any id.
            if (Count == 0)
                return true;
            return (this[0].Id == inspecaoId);
        }

        #endregion

        #region Criterios

        [Serializable]
        private class FilterCriteria
        {
            public int ServicoId;

            public FilterCriteria(int servicoId)
            {
                this.ServicoId = servicoId;
            }
        }

        #endregion
    }
}
