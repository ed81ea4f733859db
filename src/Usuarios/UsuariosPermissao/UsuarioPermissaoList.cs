/*
 * Holds one user's permission strings as an editable CSLA list. GetUsuarioPermissaoList loads rows
 * through the GetUsuarioPermissao procedure and remembers the user id. AtualizarItem adds or
 * removes a permission by its string and writes a history record at once on a separate connection.
 * The permission rows themselves are written only when DataPortal_Update runs on save: deletions
 * first, then inserts of new items.
 */
using System;
using System.Collections.Generic;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using System.Data;
using SIV.Library.Parametros;

namespace SIV.Library.Usuarios.UsuariosPermissao
{
	[Serializable()]
	public class UsuarioPermissaoList : BusinessListBase<UsuarioPermissaoList, UsuarioPermissaoChild>
	{
		#region Business Methods
		private Guid _usuarioId = Guid.Empty;
		public Guid UsuarioId
		{
			get { return _usuarioId; }
		}
		/// <summary>
		/// Holds the acting user's name written into history. AtualizarItem sets it, so a direct
		/// Remove call logs whatever the last AtualizarItem left, empty at first.
		/// </summary>
		private string _usuarioAtual = string.Empty;
		#endregion

		public static UsuarioPermissaoList NewUsuarioPermissaoList()
		{
			return DataPortal.Create<UsuarioPermissaoList>();
		}

		public static UsuarioPermissaoList GetUsuarioPermissaoList(Guid usuarioId)
		{
			return DataPortal.Fetch<UsuarioPermissaoList>(new Criteria(usuarioId));
		}

		#region Serialization
		[Serializable()]
		private class Criteria
		{
			/// <summary>
			/// The NewGuid default is always overwritten by the constructor.
			/// </summary>
			public Guid UsuarioId = Guid.NewGuid();
			public Criteria(Guid usuarioId)
			{
				UsuarioId = usuarioId;
			}
		} 		
		#endregion

		#region Data Access
		private void DataPortal_Fetch(Criteria criteria)
		{
			// The stored id gives new children their user and lets history look up the user
			// record.
			_usuarioId = criteria.UsuarioId;

			this.RaiseListChangedEvents = false;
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
				ExecuteFetch(cn, criteria);
			}
			this.RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "GetUsuarioPermissao";
				cm.Parameters.AddWithValue("UsuarioId", criteria.UsuarioId);

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(UsuarioPermissaoChild.GetUsuarioPermissaoChild(dr));
					}
				}
			}
		}

		protected override void DataPortal_Update()
		{
			this.RaiseListChangedEvents = false;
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
				// Deletes run before inserts. If a permission is removed and re-added before
				// saving, the old row is deleted first and the new child then inserts the same
				// pair without a key clash.
				foreach (UsuarioPermissaoChild itemChild in this.DeletedList)
				{
					itemChild.DeleteSelf(cn);
				}
				// Clearing the list stops the next save from deleting the same rows again.
				DeletedList.Clear();

				foreach (UsuarioPermissaoChild item in this)
				{
					// Only new items are inserted. Existing items hold nothing but key fields, so
					// there is never an update to run.
					if (item.IsNew)
					{
						item.Insert(cn);
					}
				}
			}
			this.RaiseListChangedEvents = true;
		}		
		#endregion

		#region Metodos Personalizados
		/// <summary>
		/// Uses a linear, case-sensitive exact match and returns the first matching item, or null
		/// when none matches.
		/// </summary>
		public UsuarioPermissaoChild GetByPermissao(string permissao)
		{
			foreach (UsuarioPermissaoChild item in this)
			{
				if (item.Permissao == permissao)
				{
					return item;
				}
			}
			return null;
		}

		public void Remove(string permissao)
		{
			foreach (UsuarioPermissaoChild item in this)
			{
				if (item.Permissao == permissao)
				{
					// The base Remove moves the item to DeletedList, so its row is deleted on
					// save. The loop breaks at once because changing the collection would break
					// further enumeration.
					this.Remove(item);

					// Logged as Update, which AddHistoricoInsertParameters turns into a "Removida"
					// entry.
					SalvarHistorico(OtimizaCsla.HistoryLogging.OperationTypes.Update, permissao);

					break;
				}
			}
		}

		public void AtualizarItem(string permissao, bool selecionado, string usuarioAtual)
		{
			_usuarioAtual = usuarioAtual;

			UsuarioPermissaoChild usuarioChild = this.GetByPermissao(permissao);

			// Selecting a permission already held, or clearing one not held, changes nothing and
			// writes no history.
			if (selecionado)
			{
				if (usuarioChild == null)
				{
					this.Add(UsuarioPermissaoChild.NewUsuarioPermissaoChild(_usuarioId, permissao));
					SalvarHistorico(OtimizaCsla.HistoryLogging.OperationTypes.Insert, permissao);
				}
			}
			else
			{
				if (usuarioChild != null)
				{
					// Goes through Remove(string) so the removal is also logged.
					Remove(usuarioChild.Permissao);
				}
			}
		}

		#region Histórico
		private void SalvarHistorico(OtimizaCsla.HistoryLogging.OperationTypes operationType, string permissao)
		{
			// History goes to a separate database at once, whether or not the list is saved later.
			using (SqlConnection cn = new SqlConnection(Database.HistoricoConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}
				ExecuteHistoricoInsert(cn, operationType, permissao);
			}
		}

		private void ExecuteHistoricoInsert(SqlConnection cn, OtimizaCsla.HistoryLogging.OperationTypes operationType, string permissao)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "Historicos_Add";

				AddHistoricoInsertParameters(cm, operationType, permissao);

				try
				{
					cm.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}
			}
		}

		private void AddHistoricoInsertParameters(SqlCommand cm, OtimizaCsla.HistoryLogging.OperationTypes operationType, string permissao)
		{
			try
			{
				// Loads the user record on every history write, only to get its RegistroId.
				Usuario usuario = Usuario.GetUsuario(_usuarioId);

				cm.Parameters.AddWithValue("@Id", Guid.NewGuid());
				cm.Parameters.AddWithValue("@Principal_GruposGerenciais_Id", SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalInfo.Instance.GrupoGerencialId);
				cm.Parameters.AddWithValue("@Objeto", string.Empty);
				cm.Parameters.AddWithValue("@Identificador", usuario.RegistroId);
				cm.Parameters.AddWithValue("@RegistroDataHora", Otimiza.InternalDateTime.Now);
				cm.Parameters.AddWithValue("@Operacao", OtimizaCsla.HistoryLogging.OperationTypeListValue.GetKey(operationType));
				cm.Parameters.AddWithValue("@Usuario", _usuarioAtual);
				cm.Parameters.AddWithValue("@PropriedadeNome", "UsuariosPermissoes");
				cm.Parameters.AddWithValue("@CampoNome", permissao);

				// Descrição das Permissoes
				cm.Parameters.AddWithValue("@ValorAnterior", string.Format("Permissão {0}", operationType == OtimizaCsla.HistoryLogging.OperationTypes.Update ? "Inserida" : "Removida"));
				cm.Parameters.AddWithValue("@ValorAtual", string.Format("Permissão {0}", operationType == OtimizaCsla.HistoryLogging.OperationTypes.Update ? "Removida" : "Inserida"));

				cm.Parameters.AddWithValue("@VersaoAplicacao", string.Empty);
				cm.Parameters.AddWithValue("@EmpresaId", ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
				cm.Parameters.AddWithValue("@OrgaoId", DBNull.Value);
			}
			catch (SqlException sqlEx)
			{
				throw new Exception(sqlEx.Message, sqlEx);
			}
		}
		#endregion

		#endregion
	}
}
