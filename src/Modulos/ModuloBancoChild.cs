/*
 * Describes one module found in a database. The reader supplies the module's Name, the caller
 * supplies the database name, and the version is looked up from that database while the object is
 * built. Instances are read-only and are created only through the internal Get, which
 * ModuloBancoList calls for each row.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Modulos
{
    [Serializable()]
    public class ModuloBancoChild : ReadOnlyBase<ModuloBancoChild>
    {
        private string _name = string.Empty;
        private string _nomeModulo = string.Empty;
        private string _banco = string.Empty;
        private string _versao = string.Empty;

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string NomeModulo
        {
            get
            {
                return _nomeModulo;
            }
        }

        public string Banco
        {
            get
            {
                return _banco;
            }
        }

        public string Versao
        {
            get
            {
                return _versao;
            }
        }

        /// <summary>
        /// Name serves as the object's identity for CSLA, so two rows with the same Name are
        /// treated as the same object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _name;
        }

        internal static ModuloBancoChild Get(SafeDataReader dr, string nomeBanco)
        {
            return new ModuloBancoChild(dr, nomeBanco);
        }

        private ModuloBancoChild(SafeDataReader dr, string nomeBanco)
        {
            // Banco must be set before Fetch, since FetchChildren uses it as the catalog for the
            // version lookup.
            _banco = nomeBanco;
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            _name = dr.GetString("Name");
        }

        /// <summary>
        /// Strips underscores and the word "Version" from Name, so "Foo_Version" becomes "Foo". A
        /// separate connection is opened per row, against the same server as MELMELINConnection but with
        /// Banco as its catalog.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
            _nomeModulo = _name.Replace("_", string.Empty);
            _nomeModulo = _nomeModulo.Replace("Version", string.Empty);
            SqlConnectionStringBuilder stringBuilder = new SqlConnectionStringBuilder(Database.MELMELINConnection);
            stringBuilder.InitialCatalog = _banco;

            // Enum.Parse is case-sensitive and throws ArgumentException when the stripped name
            // matches no ModulosTalberia member; that exception ends the whole list fetch.
            DatabaseVersion dbVersion = DatabaseVersion.GetDatabaseVersion((ModulosTalberia)Enum.Parse(typeof(ModulosTalberia), _nomeModulo), stringBuilder.ConnectionString);
            _versao = dbVersion.Version;
        }
    }
}
