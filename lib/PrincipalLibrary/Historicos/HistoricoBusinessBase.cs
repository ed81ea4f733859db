/*
 * Keeps a snapshot of the derived classes' simple fields, refreshed whenever MarkOld runs. On Save
 * it compares that snapshot with the fields after saving and writes one history row per changed
 * field, or one row without field data for inserts and deletes. Save picks the operation and
 * captures the old snapshot before the CSLA save, because that save's MarkOld replaces it, and
 * then writes the history on the object the save returns. All rows of one call share one
 * connection and carry the current PrincipalIdentity's name and group when there is one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using Csla;
using OtimizaCoreSF;
using OtimizaCsla.Core;
using OtimizaCsla.HistoryLogging;
using PrincipalLibrary.Security;

namespace PrincipalLibrary.Historicos
{
    /// <summary>
    /// Objeto de negócio editável que grava o seu histórico no banco Historico (procedure
    /// Historicos_Add): inclusão, exclusão e, na alteração, uma linha por campo alterado com o
    /// valor anterior e o atual. Os valores anteriores são os guardados por StoreFields, que roda
    /// sempre que o objeto é marcado como gravado (MarkOld: após buscar, incluir ou alterar).
    /// </summary>
    [Serializable()]
    public abstract partial class HistoricoBusinessBase<T> : BusinessBase<T>, INoticeable, IHistoryLogging
        where T : HistoricoBusinessBase<T>
    {
        #region Histórico

        /// <summary>
        /// Excluded from CSLA n-level undo. Keys are property-style names and values are the
        /// ToString text each field had at the last StoreFields.
        /// </summary>
        [NotUndoable()]
        private Dictionary<string, string> _camposGuardados = new Dictionary<string, string>();

        /// <summary>Nome do objeto gravado no histórico.</summary>
        public virtual string HistoryLogObjectName
        {
            get { return typeof(T).Name; }
        }

        /// <summary>Guarda os valores atuais dos campos para comparação na próxima gravação.</summary>
        public void StoreFields()
        {
            // Assigns a new dictionary rather than changing the old one, so the reference Save
            // holds keeps the previous values.
            _camposGuardados = LerCampos();
        }

        /// <summary>Grava no histórico a exclusão do objeto.</summary>
        public void NotifyDeleted()
        {
            GravarHistorico(OperationTypes.Delete, null);
        }

        protected override void MarkOld()
        {
            base.MarkOld();
            StoreFields();
        }

        public override T Save()
        {
            bool gravar = IsDirty && !(IsDeleted && IsNew);
            // Delete is tested first. A new object marked deleted is already excluded by gravar,
            // so it logs nothing.
            OperationTypes operacao = IsDeleted ? OperationTypes.Delete : IsNew ? OperationTypes.Insert : OperationTypes.Update;
            // Taken before base.Save, because the save's MarkOld replaces the snapshot with
            // post-save values that would show no change.
            Dictionary<string, string> anteriores = _camposGuardados;
            T result = base.Save();
            if (gravar)
                result.GravarHistorico(operacao, operacao == OperationTypes.Update ? anteriores : null);
            return result;
        }

        /// <summary>
        /// Campos de valor simples declarados nas classes derivadas, pelo nome da propriedade
        /// (o campo "_nomeCampo" vira "NomeCampo").
        /// </summary>
        private Dictionary<string, string> LerCampos()
        {
            Dictionary<string, string> campos = new Dictionary<string, string>();
            // Stops before this class, so BusinessBase fields and the snapshot itself are never
            // read.
            for (Type t = GetType(); t != typeof(HistoricoBusinessBase<T>); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type tipo = Nullable.GetUnderlyingType(f.FieldType) ?? f.FieldType;
                    if (!(tipo.IsPrimitive || tipo.IsEnum || tipo == typeof(string) || tipo == typeof(decimal)
                        || tipo == typeof(Guid) || tipo == typeof(DateTime) || tipo == typeof(SmartDate)))
                        continue;
                    string nome = f.Name.TrimStart('_');
                    // Auto-property backing fields contain '<', and an all-underscore name trims
                    // to empty; both are skipped.
                    if (nome.Length == 0 || nome.Contains("<")) continue;
                    // Example: _nomeCampo gives nomeCampo and then NomeCampo. A name repeated at
                    // two levels keeps the base class value, because it is read last.
                    nome = char.ToUpperInvariant(nome[0]) + nome.Substring(1);
                    object valor = f.GetValue(this);
                    // Null and empty both store as empty, so a change between them is not logged.
                    campos[nome] = valor == null ? string.Empty : valor.ToString();
                }
            }
            return campos;
        }

        private void GravarHistorico(OperationTypes operacao, Dictionary<string, string> anteriores)
        {
            List<string[]> linhas = new List<string[]>();
            if (anteriores == null)
            {
                linhas.Add(new string[] { string.Empty, string.Empty, string.Empty });
            }
            else
            {
                foreach (KeyValuePair<string, string> atual in LerCampos())
                {
                    string anterior;
                    // Only keys present in both snapshots are compared; Nome going from A to B
                    // gives the row {Nome, A, B}.
                    if (anteriores.TryGetValue(atual.Key, out anterior) && anterior != atual.Value)
                        linhas.Add(new string[] { atual.Key, anterior, atual.Value });
                }
            }
            // With no changed field, the database is not opened.
            if (linhas.Count == 0) return;

            PrincipalIdentity identity = Csla.ApplicationContext.User == null ? null : Csla.ApplicationContext.User.Identity as PrincipalIdentity;
            object identificador = GetIdValue();
            // Each row runs on its own command without a transaction, so rows already written stay
            // if a later one throws.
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
                foreach (string[] linha in linhas)
                {
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        cm.CommandType = CommandType.StoredProcedure;
                        cm.CommandText = "Historicos_Add";
                        cm.Parameters.AddWithValue("@Id", Guid.NewGuid());
                        // Guid.Empty counts as no group and goes in as DBNull.
                        cm.Parameters.AddWithValue("@Principal_GruposGerenciais_Id", identity == null || identity.GrupoGerencialId == Guid.Empty ? (object)DBNull.Value : identity.GrupoGerencialId);
                        cm.Parameters.AddWithValue("@Objeto", HistoryLogObjectName);
                        cm.Parameters.AddWithValue("@Identificador", identificador == null ? string.Empty : identificador.ToString());
                        cm.Parameters.AddWithValue("@RegistroDataHora", Otimiza.InternalDateTime.Now);
                        cm.Parameters.AddWithValue("@Operacao", OperationTypeListValue.GetKey(operacao));
                        cm.Parameters.AddWithValue("@Usuario", identity == null ? string.Empty : identity.Name);
                        cm.Parameters.AddWithValue("@PropriedadeNome", linha[0]);
                        cm.Parameters.AddWithValue("@CampoNome", linha[0]);
                        cm.Parameters.AddWithValue("@ValorAnterior", linha[1]);
                        cm.Parameters.AddWithValue("@ValorAtual", linha[2]);
                        cm.Parameters.AddWithValue("@VersaoAplicacao", typeof(T).Assembly.GetName().Version.ToString());
                        cm.Parameters.AddWithValue("@EmpresaId", DBNull.Value);
                        cm.Parameters.AddWithValue("@OrgaoId", DBNull.Value);
                        cm.ExecuteNonQuery();
                    }
                }
            }
        }

        #endregion
    }
}
