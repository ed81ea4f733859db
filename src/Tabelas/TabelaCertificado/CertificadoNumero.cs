/*
 * Editable record for one certificate number, read, written and deleted by Numero through the CSLA
 * data portal and the stored procedures GetTabelaCertificado, AddTabelaCertificado,
 * UpdateTabelaCertificado and DeleteTabelaCertificado. New runs locally and leaves Numero at 0, so
 * a number is set before the first save, for example with ObterProximoNumeroCertificado. The
 * RegistroVersao timestamp read on fetch is sent back on update and replaced from an output
 * parameter after each insert or update. CheckDataBaseRules turns SQL errors into validation
 * exceptions. CancelarCertificado combines a view lookup, a fetch and a save to mark a certificate
 * cancelled.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.ComponentModel;
using PrincipalLibrary.Historicos;
using Otimiza;
using OtimizaCsla;

namespace SIV.Library.Tabelas.TabelaCertificado
{
	[Serializable()]
	public class CertificadoNumero : HistoricoBusinessBase<CertificadoNumero>
	{
	    #region Properties

        /// <summary>
        /// The setter writes the field directly without PropertyHasChanged, so changing ServicoId
        /// neither marks the object dirty nor reruns rules.
        /// </summary>
        [DataObjectField(true, false)]
        [NotNotifyPropertyChangeAttribute]
        public int ServicoId
		{
			get { return _servicoId; }
			set { _servicoId = value; }
		}

	    public int Numero
	    {
	        get { return _numero; }
	        set
	        {
	            // Assigning an equal value does nothing; a real change calls PropertyHasChanged,
	            // which marks the object dirty and rechecks rules for that property.
	            if (!_numero.Equals(value))
	            {
	                _numero = value;
	                PropertyHasChanged("Numero");
	            }
	        }
	    }

        private Guid _emitidoUsuarioId = Guid.Empty;
        [NotNotifyPropertyChangeAttribute]
        public Guid EmitidoUsuarioId
        {
            get { return _emitidoUsuarioId; }
            set
            {
                if (!_emitidoUsuarioId.Equals(value))
                {
                    _emitidoUsuarioId = value;
                    PropertyHasChanged("EmitidoUsuarioId");
                }
            }
        }

        private string _emitidoUsuarioNome = String.Empty;
        public string EmitidoUsuarioNome
        {
            get { return _emitidoUsuarioNome; }
            set
            {
                if (!_emitidoUsuarioNome.Equals(value))
                {
                    _emitidoUsuarioNome = value;
                    PropertyHasChanged("EmitidoUsuarioNome");
                }
            }
        }

        /// <summary>
        /// SmartDate(false) makes an empty date count as the maximum date, so an unset
        /// EmitidoDataHora reads as DateTime.MaxValue.
        /// </summary>
        private SmartDate _emitidoDataHora = new SmartDate(false);
        public DateTime EmitidoDataHora
        {
            get { return _emitidoDataHora.Date; }
            set
            {
                // Both property names are raised because EmitidoDataHora and EmitidoDataHoraString
                // read the same SmartDate field.
                if (!_emitidoDataHora.Date.Equals(value))
                {
                    _emitidoDataHora = new SmartDate(value);
                    PropertyHasChanged("EmitidoDataHoraString");
                    PropertyHasChanged("EmitidoDataHora");
                }
            }
        }

        public string EmitidoDataHoraString
        {
            // An empty date gives an empty string here.
            get { return _emitidoDataHora.Text; }
            set
            {
                // Null becomes an empty string, which the SmartDate text setter takes as an empty
                // date.
                if (value == null) 
                    value = String.Empty;
             
                if (!_emitidoDataHora.Equals(value))
                {
                    _emitidoDataHora.Text = value;
                    PropertyHasChanged("EmitidoDataHoraString");
                    PropertyHasChanged("EmitidoDataHora");
                }
            }
        }

        private string _canceladoMotivo = String.Empty;
        public string CanceladoMotivo
        {
            get { return _canceladoMotivo; }
            set
            {
                if (!_canceladoMotivo.Equals(value))
                {
                    _canceladoMotivo = value;
                    PropertyHasChanged("CanceladoMotivo");
                }
            }
        }

        public bool Cancelado
        {
            get { return _cancelado; }
            set
            {
                if (this._cancelado != value)
                {
                    this._cancelado = value;
                    this.PropertyHasChanged("Cancelado");
                }
            }
        }
       
		/// <summary>
		/// RegistroId and RegistroVersao have no setters; the version is filled only by fetch,
		/// insert or update.
		/// </summary>
		[NotNotifyPropertyChangeAttribute]
		public Guid RegistroId
		{
			get { return _registroId; }
		}

		[NotNotifyPropertyChangeAttribute]
        public byte[] RegistroVersao
		{
			get { return _registroVersao; }
		}

		#endregion
        
        #region ObjectState

        /// <summary>
        /// CSLA uses this value as the object's identity, so it is the per-instance RegistroId
        /// rather than Numero.
        /// </summary>
        protected override object GetIdValue()
		{
			return _registroId;
		}

		#endregion

		#region Business rules

		private void AddCustomRules()
		{ }

		private void AddCommonRules()
		{ }

		/// <summary>
		/// Both helpers add no rules, so CheckRules has no rules of this class to run.
		/// </summary>
		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}

		#endregion

		#region Factory Methods

        /// <summary>
        /// Each instance gets a new Guid at construction, and FetchObject reads no RegistroId
        /// column, so a fetched object keeps that new Guid.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();
        private int _servicoId;
        private int _numero;
        private bool _cancelado;
        private byte[] _registroVersao;

        private CertificadoNumero()
		{ /* require use of factory method */ }

        /// <summary>
        /// Numero is passed as 0; DataPortal_Create only copies the criteria and checks rules.
        /// </summary>
        public static CertificadoNumero New(int servicoId)
        {
            var criteria = new Criteria(0, servicoId);
            
            return DataPortal.Create<CertificadoNumero>(criteria);
        }

        /// <summary>
        /// No row for this Numero ends in RowNotFoundException from FetchObject.
        /// </summary>
        public static CertificadoNumero Get(int numero)
		{
			return DataPortal.Fetch<CertificadoNumero>(new Criteria(numero));
		}

		/// <summary>
		/// Deletes by Numero on the server without loading the object first.
		/// </summary>
		public static void Delete(int numero)
		{
			DataPortal.Delete(new Criteria(numero));
		}

        public int ObterProximoNumeroCertificado()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {

                try { cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "GetNovoNumeroCertificado";

                    cm.Parameters.Add("@NewNumero", System.Data.SqlDbType.Int);
                    cm.Parameters["@NewNumero"].Direction = System.Data.ParameterDirection.Output;

                    cm.ExecuteNonQuery();

                    Numero = (int)cm.Parameters["@NewNumero"].Value;

                    return _numero;
                }
            }
            
        }
        
        /// <summary>
        /// RunLocal keeps creation on the client; no database call is made.
        /// </summary>
        [RunLocal]
		private void DataPortal_Create(Criteria criteria)
		{
            _servicoId = criteria.ServicoId;
            _numero = criteria.Numero;
            ValidationRules.CheckRules();
		}

        private void DataPortal_Fetch(Criteria criteria)
		{
			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				try { cn.Open(); }
				catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

				ExecuteFetch(cn, criteria);
			}
		}

        /// <summary>
        /// Fields are loaded before rules are checked so rules see the fetched values;
        /// FetchChildren does nothing.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaCertificado";
                cm.Parameters.AddWithValue("@Numero", criteria.Numero);

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					FetchObject(dr);
					ValidationRules.CheckRules();
					FetchChildren(dr);
				}
			}
		}
        
        private void FetchObject(SafeDataReader dr)
		{
            // Only the first row is read.
            if (!dr.Read()) throw new RowNotFoundException();

			try
			{
				_servicoId = dr.GetInt32("ServicoId");
                _numero = dr.GetInt32("Numero");
                _emitidoUsuarioId = dr.GetGuid("EmitidoUsuarioId");
                _emitidoUsuarioNome = dr.GetString("EmitidoUsuarioNome");
                // Passing the field's own EmptyIsMin (false) keeps a null column as an empty date
                // that reads as MaxValue.
                _emitidoDataHora = dr.GetSmartDate("EmitidoDataHora", _emitidoDataHora.EmptyIsMin);
                _canceladoMotivo = dr.GetString("CanceladoMotivo");
                _cancelado = dr.GetBoolean("Cancelado");
                // The timestamp is kept as raw bytes and sent back as @RegistroVersao on update.
                _registroVersao = (byte[])dr["RegistroVersao"];
		     }
			catch (Exception ex)
			{
                // Any column read or cast failure is wrapped in DataReaderException.
                throw new DataReaderException(ex);
			}
		}

        private void FetchChildren(SafeDataReader dr)
		{ }

        protected override void DataPortal_Insert()
		{
			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				try { cn.Open(); }
				catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

				// The insert runs first; UpdateChildren is empty.
				ExecuteInsert(cn);
				UpdateChildren(cn);
			}
		}

        private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "AddTabelaCertificado";

                AddInsertParameters(cm);

				// CheckDataBaseRules throws on every path, so the new version is read only after a
				// successful insert.
				try { cm.ExecuteNonQuery(); }
				catch (SqlException ex) { CheckDataBaseRules(ex); }	

				_registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			}
		}

        private void AddInsertParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@ServicoId", _servicoId);    
            cm.Parameters.AddWithValue("@Numero", _numero);
            
            // An empty Guid is sent as database NULL.
            if (_emitidoUsuarioId != Guid.Empty)
				cm.Parameters.AddWithValue("@EmitidoUsuarioId", _emitidoUsuarioId);
			else
				cm.Parameters.AddWithValue("@EmitidoUsuarioId", DBNull.Value);
			
			cm.Parameters.AddWithValue("@EmitidoUsuarioNome", _emitidoUsuarioNome);
            cm.Parameters.AddWithValue("@EmitidoDataHora", _emitidoDataHora.DBValue);
            cm.Parameters.AddWithValue("@CanceladoMotivo", _canceladoMotivo);

            // RegistroId is sent only on insert; the update parameters do not include it.
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            cm.Parameters.AddWithValue("@Cancelado", _cancelado);
            // The output returns the timestamp the database gives the new row.
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
		}

        protected override void DataPortal_Update()
		{
			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				try { cn.Open(); }
				catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

				// A clean object sends no update; only UpdateChildren, which is empty, runs.
				if (IsDirty)
					ExecuteUpdate(cn);

				UpdateChildren(cn);
			}
		}

        private void ExecuteUpdate(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "UpdateTabelaCertificado";

                AddUpdateParameters(cm);
               
				try { cm.ExecuteNonQuery(); }
				catch (SqlException ex) { CheckDataBaseRules(ex); }

                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			}
		}

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@Numero", _numero);

            if (_emitidoUsuarioId != Guid.Empty)
                cm.Parameters.AddWithValue("@EmitidoUsuarioId", _emitidoUsuarioId);
            else
                cm.Parameters.AddWithValue("@EmitidoUsuarioId", DBNull.Value);            

			cm.Parameters.AddWithValue("@EmitidoUsuarioNome", _emitidoUsuarioNome);
            cm.Parameters.AddWithValue("@EmitidoDataHora", _emitidoDataHora.DBValue);
            cm.Parameters.AddWithValue("@CanceladoMotivo", _canceladoMotivo);
            cm.Parameters.AddWithValue("@Cancelado", _cancelado);
            // The stored version goes in as @RegistroVersao and is replaced from
            // @NewRegistroVersao afterwards, so the next save from the same object sends the
            // latest value.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }

        private void UpdateChildren(SqlConnection cn)
		{ }

        protected override void DataPortal_DeleteSelf()
		{
            // Deletes by the object's current Numero, ignoring ServicoId.
            DataPortal_Delete(new Criteria(_numero));
		}

		private void DataPortal_Delete(Criteria criteria)
		{
			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				try { cn.Open(); }
				catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

				ExecuteDelete(cn, criteria);
			}
		}

		private void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "DeleteTabelaCertificado";
                cm.Parameters.AddWithValue("@Numero", criteria.Numero);

				try { cm.ExecuteNonQuery(); }
				catch (SqlException e) { CheckDataBaseRules(e); }
			}
		}

		private void CheckDataBaseRules(SqlException ex)
		{
			// Error 50000 is the number SQL Server gives a RAISERROR raised with message text;
			// here it maps to RegistroEditadoPorOutroUsuario.
			if (ex.Number == 50000)
			{
				throw new DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
			}
			else if (ex.Message.Contains("PK_TabelaCertificado"))
			{
				throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_MensagemGenerica, _servicoId.ToString()));
			}
            else if (ex.Message.Contains("IX_TabelaCertificado"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_TabelaCertificado, _numero.ToString()));
            }
            else if (ex.Message.Contains("FK_TabelaCertificado_Inspecoes"))
            {
                throw new DatabaseValidationException(MensagemRestricao.FK_TabelaCertificado_Inspecoes);
            } 
            else
			{
				// Any other SQL error is thrown again.
				throw ex;
			}
		}

        [Serializable()]
        private class Criteria
        {
            public int Numero;
            public int ServicoId;

            public Criteria(int numero, int servicoId)
            {
                Numero = numero;
                ServicoId = servicoId;
            }

            /// <summary>
            /// ServicoId stays 0 with this constructor.
            /// </summary>
            public Criteria(int numero)
            {
                Numero = numero;
            }
        }
	   #endregion

        /// <summary>
        /// Does nothing when the view holds no row for the number. Otherwise it loads the record,
        /// sets Cancelado and the reason, and saves.
        /// </summary>
        public static void CancelarCertificado(int numero, string motivo)
        {
            if (CertificadoViewListInfo.GetPorNumero(numero).Count > 0)
            {
                CertificadoNumero certificado = CertificadoNumero.Get(numero);

                certificado.Cancelado = true;
                certificado.CanceladoMotivo = motivo;

                // An empty emission date reads as MaxValue under SmartDate(false); checking both
                // ends catches it either way and stamps Otimiza.InternalDateTime.Now.
                if (certificado.EmitidoDataHora.Equals(DateTime.MinValue) || certificado.EmitidoDataHora.Equals(DateTime.MaxValue))
                    certificado.EmitidoDataHora = Otimiza.InternalDateTime.Now;

                // ApplyEdit commits any open edit level before Save.
                certificado.ApplyEdit();
                certificado.Save();
            }
        }

    }
}
