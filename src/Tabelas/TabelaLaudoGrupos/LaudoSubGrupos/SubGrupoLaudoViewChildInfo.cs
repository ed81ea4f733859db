/*
 * Holds one report subgroup as a read-only snapshot built from a data reader row. It adds derived
 * text for the period unit, the conclusion type and the group description, plus a due-date
 * calculation. Instances come only from the internal GetSubGrupoLaudoViewChildInfo, which takes a
 * reader already positioned on a row; the constructor copies its columns into fields through
 * FetchObject. Unlike the editable subgroup, it has no Situacao or row version and uses Id as its
 * identity.
 */
using System;
using System.Text;
using Csla;

using System.ComponentModel;

using Csla.Data;
using OtimizaCsla.Data;
using SIV.Library.Tabelas.TabelaLaudos;
using SIV.Library.Tabelas.TabelaLaudos.LaudoSubGrupos;

namespace SIV.Library.Tabelas.TabelaLaudoGrupos.LaudoSubGrupos
{
    [Serializable()]
    public class SubGrupoLaudoViewChildInfo : ReadOnlyBase<SubGrupoLaudoViewChildInfo>
    {
        #region Business Methods

        private string _tipoLaudoDescricao = string.Empty;
        private string _descricao = string.Empty;
        private Guid _laudoId = Guid.Empty;
        private string _tipoConclusaoLaudo = string.Empty;

        private int _id;
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        private int _tipoLaudoId;
        public int TipoLaudoId
        {
            get { return _tipoLaudoId; }
        }

        public string TipoLaudoDescricao
        {
            get
            {
                // Each read with a group Id above 0 loads TabelaLaudoGrupoInfo again and
                // overwrites the cached field. With 0 it returns the empty initial value.
                if (_tipoLaudoId > 0)
                {
                    TabelaLaudoGrupoInfo tipoLaudo = TabelaLaudoGrupoInfo.GetTipoLaudoInfo(_tipoLaudoId); 
                    _tipoLaudoDescricao = tipoLaudo.Descricao;
                }

                return _tipoLaudoDescricao;
            }
        }

        public string Descricao
        {
            get { return _descricao; }
        }

        private int _validade;
        public int Validade
        {
            get { return _validade; }
        }

        private bool _validadeEmDias;

        public bool ValidadeEmDias
        {
            get { return _validadeEmDias; }
        }

        public string Periodo
        {
            get 
            {
                // The singular form is used only for exactly 1: Validade 1 in days gives "DIA",
                // while 0 or 2 give "DIAS". Months follow the same pattern.
                if (_validadeEmDias)
                    if (_validade == 1)
                        return "DIA";
                    else
                        return "DIAS";

                else
                    if (_validade == 1)
                        return "MÊS";
                    else
                        return "MESES";
            }
        }


        private decimal _valor;
        public decimal Valor
        {
            get { return _valor; }
        }

        private decimal _descontoMaximo;
        public decimal DescontoMaximo
        {
            get { return _descontoMaximo; }
        }

        public Guid LaudoId
        {
            get { return _laudoId; }
        }


        public string TipoConclusaoLaudoString
        {
            get
            {
                // Converts the stored code to the enum and then to its display text on each read.
                return TipoConclusaoLaudoListValue.GetValor(TipoConclusaoLaudoListValue.GetEnum(_tipoConclusaoLaudo));
            }
        }

        public TipoConclusaoLaudoEnum TipoConclusaoLaudo
        {
            get
            {
                return TipoConclusaoLaudoListValue.GetEnum(_tipoConclusaoLaudo);
            }
        }

        public string TipoConclusaoLaudoCodigo
        {
            get
            {
                return _tipoConclusaoLaudo;
            }
        }


        protected override object GetIdValue()
        {
            // Identity is the database Id, since every instance comes from a stored row.
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static SubGrupoLaudoViewChildInfo GetSubGrupoLaudoViewChildInfo(SafeDataReader dr)
        {
            return new SubGrupoLaudoViewChildInfo(dr);
        }

        #endregion

        #region Data Access

        private SubGrupoLaudoViewChildInfo(SafeDataReader dr)
        {
            // Does not call dr.Read; the reader must already be on the row to copy.
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Column read errors are wrapped in DataReaderException. The columns match the
            // editable subgroup's fetch except for Situacao and RegistroVersao.
            try
            {
                _id = dr.GetInt32("Id");
                _tipoLaudoId = dr.GetInt32("TipoLaudoId");
                _descricao = dr.GetString("Descricao");
                _validade = dr.GetInt32("Validade");
                _validadeEmDias = dr.GetBoolean("ValidadeEmDias");
                _valor = dr.GetDecimal("Valor");
                _descontoMaximo = dr.GetDecimal("DescontoMaximo");
                _laudoId = dr.GetGuid("LaudoId");
                _tipoConclusaoLaudo = dr.GetString("TipoConclusaoLaudo");
            }
            catch (Exception e)
            {
                throw new DataReaderException(e);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        /// <summary>
        /// Retorna a data de vencimento considerando a validade
        /// </summary>
        /// <returns>A data de vencimento de acordo com Otimiza.InternalDateTime.Now</returns>
        public DateTime ObterDataVencimento()
        {
            // Same calculation as the editable subgroup: Validade 10 with ValidadeEmDias true
            // gives now plus 10 days, otherwise now plus 10 months.
            DateTime dtVencimento = Otimiza.InternalDateTime.Now;

            if (_validadeEmDias)
                dtVencimento = dtVencimento.AddDays((Double)_validade);
            else
                dtVencimento = dtVencimento.AddMonths(_validade);

            return dtVencimento;
        }
    }
}
