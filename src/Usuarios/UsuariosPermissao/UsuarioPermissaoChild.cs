/*
 * Represents one user-permission pair as an editable CSLA child object, identified by user id and
 * permission string. It is created either from a data reader row, then marked old, or by
 * NewUsuarioPermissaoChild, when it stays new. The parent list persists it with Insert or
 * DeleteSelf on a connection it supplies, and each of these passes both keys to a stored
 * procedure.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using System.Data;
using System.ComponentModel;

namespace SIV.Library.Usuarios.UsuariosPermissao
{
	[Serializable()]
	public class UsuarioPermissaoChild : BusinessBase<UsuarioPermissaoChild>
	{
		#region Business Methods

		private Guid _usuarioId = Guid.Empty;
		/// <summary>
		/// Marks the field as part of the primary key and not database-generated, for data-binding
		/// designers.
		/// </summary>
		[DataObjectField(true, false)]
		public Guid UsuarioId
		{
			get { return _usuarioId; }
		}

		private string _permissao = string.Empty;
		[DataObjectField(true, false)]
		public string Permissao
		{
			get
			{
				return _permissao;
			}
			set
			{
				if (value == null) value = string.Empty;
				// Null becomes empty, but the value is not trimmed, so " A" and "A" are different
				// permissions.
				if (!_permissao.Equals(value))
				{
					_permissao = value;
					PropertyHasChanged("Permissao");
				}
			}
		}
		/// <summary>
		/// The combined "userId:permission" string is CSLA's identity, so two children with the
		/// same user and permission are treated as equal.
		/// </summary>
		protected override object GetIdValue()
		{
			return string.Format("{0}:{1}", _usuarioId, _permissao);
		}
		#endregion

		public static UsuarioPermissaoChild GetUsuarioPermissaoChild(SafeDataReader dr)
		{
			return new UsuarioPermissaoChild(dr);
		}

		public static UsuarioPermissaoChild NewUsuarioPermissaoChild(Guid usuarioId, string permissao)
		{
			return new UsuarioPermissaoChild(usuarioId, permissao);
		}

		#region Constructors

		private UsuarioPermissaoChild(Guid usuarioId, string permissao)
		{
			// As a child, the object is saved through its parent list's update and not on its own.
			MarkAsChild();
			_usuarioId = usuarioId;
			_permissao = permissao;
			ValidationRules.CheckRules();
		}

		private UsuarioPermissaoChild(Guid usuarioId)
		{
			MarkAsChild();
			_usuarioId = usuarioId;
			ValidationRules.CheckRules();
		}

		private UsuarioPermissaoChild(SafeDataReader dr)
		{
			MarkAsChild();
			this.Fetch(dr);
		}
		#endregion

		#region Serialization
		[Serializable()]
		private class Criteria
		{
			public Guid UsuarioId;
			public Criteria(Guid usuarioId)
			{
				UsuarioId = usuarioId;
			}
		}
		#endregion

		#region Data Access

		private void Fetch(SafeDataReader dr)
		{
			this.FetchObject(dr);
			// MarkOld clears the new and dirty state, so a loaded row is not inserted again by the
			// parent.
			this.MarkOld();
			ValidationRules.CheckRules();
			this.FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr)
		{
			_usuarioId = dr.GetGuid("UsuarioId");
			_permissao = dr.GetString("Permissao");
		}

		private void FetchChildren(SafeDataReader dr) { }

		internal void Insert(SqlConnection cn)
		{
			// A clean object is skipped. MarkOld afterwards stops the same row being inserted on
			// the next save.
			if (!this.IsDirty) return;
			ExecuteInsert(cn);
			this.MarkOld();
			this.UpdateChildren(cn);
		}

		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "AddUsuarioPermissao";
				AddInsertParameters(cm);
				cm.ExecuteNonQuery();
			}
		}

		private void AddInsertParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@UsuarioId", _usuarioId);
			cm.Parameters.AddWithValue("@Permissao", _permissao);
		}

		private void UpdateChildren(SqlConnection cn) { }

		internal void DeleteSelf(SqlConnection cn)
		{
			if (!this.IsDirty) return;
			// An object never saved has no row to delete, so it is skipped. MarkNew afterwards
			// reflects that the row no longer exists.
			if (this.IsNew) return;
			ExecuteDelete(cn);
			this.MarkNew();
		}

		private void ExecuteDelete(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "DeleteUsuarioPermissao";
				cm.Parameters.AddWithValue("@UsuarioId", _usuarioId);
				cm.Parameters.AddWithValue("@Permissao", _permissao);
				cm.ExecuteNonQuery();
			}
		}
		#endregion
	}
}
