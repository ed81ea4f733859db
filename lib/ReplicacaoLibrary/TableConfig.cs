namespace ReplicacaoLibrary
{
    /// <summary>
    /// Configuração de uma tabela replicada: o nome e as colunas que têm papel especial na cópia
    /// (chave primária, chave de grupo, data da última alteração e marca de dado alterado).
    /// </summary>
    public class TableConfig
    {
        public string TableName { get; set; }

        public string PrimaryKeyColumnName { get; set; }

        public string GroupKeyColumnName { get; set; }

        public string LastUpdatedColumnName { get; set; }

        public string DataChangedColumnName { get; set; }
    }
}
