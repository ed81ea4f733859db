/*
 * Read-only view of one alert record, built from a SafeDataReader that the caller has already
 * placed on a row. The internal Get passes the reader to the private constructor, which runs
 * Fetch: FetchObject copies each column into the fields, then FetchChildren, which is empty. The
 * properties only read those fields. The three date-text properties return an empty string for an
 * empty date and the "G" general format otherwise. Ativo compares the current time with the
 * validity date.
 */
using System;

using Csla;
using Csla.Data;

using Otimiza;

namespace SIV.Library.Alertas
{
    [Serializable]
    public class AlertaViewChildInfo : ReadOnlyBase<AlertaViewChildInfo>
    {
        #region Atributos e Propriedades

        private bool _reconhecido = false;

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public bool Reconhecido
        {
            get
            {
                return _reconhecido;
            }
        }

        public string Descricao
        {
            get { return _descricao; }
        }

        public string CriadoNomeMaquina
        {
            get { return _criadoNomeMaquina; }
        }

        public DateTime CriadoDataHora
        {
            get { return _criadoDataHora.Date; }
        }
        
        public string CriadoDataHoraString
        {
            get 
            {
                if (_criadoDataHora.IsEmpty)
                    return string.Empty;
                else
                    return _criadoDataHora.Date.ToString("G");
            }            
        }
        
        public DateTime ValidadeDataHora
        {
            get { return _validadeDataHora.Date; }
        }

        public string ValidadeDataHoraString
        {
            get
            {
                if (_validadeDataHora.IsEmpty)
                    return string.Empty;
                else
                    return _validadeDataHora.Date.ToString("G");
            }
        }               

        public DateTime ReconhecidoDataHora
        {
            get { return _reconhecidoDataHora.Date; }
        }

        public string ReconhecidoDataHoraString
        {
            get
            {
                if (_reconhecidoDataHora.IsEmpty)
                    return string.Empty;
                else
                    return _reconhecidoDataHora.Date.ToString("G");
            }
        }

        public string ReconhecidoUsuarioNome
        {
            get { return _reconhecidoUsuarioNome; }
        }

        /// <summary>
        /// Works out live whether the alert is still active, from InternalDateTime.Now, each time
        /// the property is read.
        /// </summary>
        public bool Ativo
        {
            get
            {
                // The comparison is strict. For example, with a validity of 10:00, a read at 09:59
                // gives true and a read at 10:00 gives false. An empty validity date reads as
                // MinValue, so Ativo is then always false.
                if(InternalDateTime.Now < _validadeDataHora.Date)
                    return true;
               else
                   return false;
            }
        }                

        #endregion

        #region Funções de apoio...

        /// <summary>
        /// Returns the Id read from the row as the identity value the base class uses.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region AddFactoryMethods

        /// <summary>
        /// Does not call Read on the reader, so the caller must advance it to the wanted row first.
        /// </summary>
        internal static AlertaViewChildInfo Get(SafeDataReader dr)
        {
            return new AlertaViewChildInfo(dr);
        }

        #endregion

        #region Fatory Methods

        /// <summary>
        /// Stays Guid.Empty only until FetchObject runs, and the constructor always runs
        /// FetchObject.
        /// </summary>
        private Guid _id = Guid.Empty;
        private string _descricao = string.Empty;
        private string _criadoNomeMaquina = string.Empty;
        /// <summary>
        /// SmartDate(true) marks an empty date as MinValue. FetchObject passes this flag on when it
        /// reads each date column.
        /// </summary>
        private SmartDate _criadoDataHora = new SmartDate(true);
        private SmartDate _reconhecidoDataHora = new SmartDate(true);
        private string _reconhecidoUsuarioNome = string.Empty;
        private SmartDate _validadeDataHora = new SmartDate(true);
        
        private AlertaViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        /// <summary>
        /// Método de carregamento do objeto.
        /// </summary>
        /// <param name="dr">Registro com os dados retornados pelo banco.</param>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Método de carregamento do objeto.
        /// </summary>
        /// <param name="dr">Registro com os dados retornados pelo banco.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _reconhecido = dr.GetBoolean("Reconhecido");
                _descricao = dr.GetString("Descricao");
                _criadoNomeMaquina = dr.GetString("CriadoNomeMaquina");
                // Passing EmptyIsMin keeps the empty-date rule set above, so a null column still
                // yields an empty date. DateTimeKind.Local tags the values that are read as local
                // time.
                _criadoDataHora = dr.GetSmartDate("CriadoDataHora", _criadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _reconhecidoDataHora = dr.GetSmartDate("ReconhecidoDataHora", _reconhecidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _reconhecidoUsuarioNome = dr.GetString("ReconhecidoUsuarioNome");
                _validadeDataHora = dr.GetSmartDate("ValidadeDataHora", _validadeDataHora.EmptyIsMin, DateTimeKind.Local);                
            }
            catch (Exception e)
            {
                // Any failure reading a column, such as a missing name or a wrong type, is wrapped
                // in a DataReaderException. The exception leaves the constructor, so Get returns
                // no instance.
                throw new Csla.DataReaderException(e);
            }
        }

        /// <summary>
        /// Método de carregamento objetos filhos ao objeto principal.
        /// </summary>
        /// <param name="dr">Registro com os dados retornados pelo banco.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }
    }
}
