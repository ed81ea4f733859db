/*
 * Read-only snapshot of one project row, holding the same columns as RQAProjeto. A caller builds
 * it from a reader it already holds. Unlike RQAProjeto, its identity is NomeIdentificacaoRapida,
 * its update time is a plain DateTime, and nothing here validates or saves.
 */
using System;

using Csla;
using Csla.Data;

namespace SIV.Library.RQA.Projetos
{
    /// <summary>
    /// Fields are assigned only in FetchObject and there are no setters, so every value stays as it
    /// was read.
    /// </summary>
    [Serializable()]
    public class RQAProjetosViewChildInfo
        : ReadOnlyBase<RQAProjetosViewChildInfo>
    {
        #region Properties

        private string _nomeIdentificacaoRapida = String.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public string NomeIdentificacaoRapida
        {
            get
            {
                return _nomeIdentificacaoRapida;
            }
        }

        private Byte[] _relatorio;
        public Byte[] Relatorio
        {
            get
            {
                return _relatorio;
            }
        }

        private string _nomeProjeto = String.Empty;
        public string NomeProjeto
        {
            get
            {
                return _nomeProjeto;
            }
        }

        private string _tituloLaudoProjeto = String.Empty;
        public string TituloLaudoProjeto
        {
            get
            {
                return _tituloLaudoProjeto;
            }
        }

        private string _rqa_ClienteSoldarelIdentificacaoRapida = String.Empty;
        public string RQA_ClienteSoldarelIdentificacaoRapida
        {
            get
            {
                return _rqa_ClienteSoldarelIdentificacaoRapida;
            }
        }

        private bool _engenheiroObrigatorio;
        public bool EngenheiroObrigatorio
        {
            get
            {
                return _engenheiroObrigatorio;
            }
        }

        private bool _inspetorObrigatorio;
        public bool InspetorObrigatorio
        {
            get
            {
                return _inspetorObrigatorio;
            }
        }

        private bool _numeroLaudoSeloObrigatorio;
        public bool NumeroLaudoSeloObrigatorio
        {
            get
            {
                return _numeroLaudoSeloObrigatorio;
            }
        }

        private int _validadeValor;
        public int ValidadeValor
        {
            get
            {
                return _validadeValor;
            }
        }

        private string _validadeTipo = String.Empty;
        public string ValidadeTipo
        {
            get
            {
                return _validadeTipo;
            }
        }

        private bool _ativoRQA;
        public bool AtivoRQA
        {
            get
            {
                return _ativoRQA;
            }
        }

        /// <summary>
        /// Starts as Guid.Empty rather than a new GUID, because the only constructor fills every
        /// field from a row.
        /// </summary>
        private Guid _registroId = Guid.Empty;
        public Guid RegistroId
        {
            get
            {
                return _registroId;
            }
        }

        private DateTime _relatorioAtualizadoDataHora = DateTime.MinValue;
        public DateTime RelatorioAtualizadoDataHora
        {
            get
            {
                return _relatorioAtualizadoDataHora;
            }
        }

        /// <summary>
        /// Identity is the database key here, whereas the editable RQAProjeto uses RegistroId.
        /// </summary>
        protected override object GetIdValue()
        {
            return _nomeIdentificacaoRapida;
        }
        #endregion

        #region Construtores

        /// <summary>
        /// Private, so the internal Get is the only way in. The reader must already be positioned
        /// on a row, because no Read call happens here.
        /// </summary>
        private RQAProjetosViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Factory Methods

        internal static RQAProjetosViewChildInfo Get(SafeDataReader dr)
        {
            return new RQAProjetosViewChildInfo(dr);
        }
        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Any read failure, including a Relatorio value that cannot be cast to a byte array,
        /// surfaces as DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
                _relatorio = (byte[])dr["Relatorio"];
                _nomeProjeto = dr.GetString("NomeProjeto");
                _tituloLaudoProjeto = dr.GetString("TituloLaudoProjeto");
                _rqa_ClienteSoldarelIdentificacaoRapida = dr.GetString("RQA_ClienteSoldarelIdentificacaoRapida");
                _engenheiroObrigatorio = dr.GetBoolean("EngenheiroObrigatorio");
                _inspetorObrigatorio = dr.GetBoolean("InspetorObrigatorio");
                _numeroLaudoSeloObrigatorio = dr.GetBoolean("NumeroLaudoSeloObrigatorio");
                _validadeValor = dr.GetInt32("ValidadeValor");
                _validadeTipo = dr.GetString("ValidadeTipo");
                _ativoRQA = dr.GetBoolean("AtivoRQA");
                // SafeDataReader returns DateTime.MinValue for a null column, the same value the
                // SmartDate in RQAProjeto reports when empty.
                _relatorioAtualizadoDataHora = dr.GetDateTime("RelatorioAtualizadoDataHora");
                _registroId = dr.GetGuid("RegistroId");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion

    }
}
