/*
 * Deletes one photo record by sending a Csla command object through the data portal. The command
 * opens a MELMELIN connection and runs the DeleteFoto stored procedure with the given id.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;

namespace SIV.Library.Fotos
{
    /// <summary>
    /// Nome da Classe          : Foto
    /// Descrição da Classe     : Exclusão de fotos de processo fotográfico
    /// </summary> 
    public static class Foto
    {
        public static void DeleteFoto(int id)
        {
            DataPortal.Execute<DeleteCommand>(new DeleteCommand(id));
        }

        /// <summary>
        /// Serializable so the data portal can carry the command, with its id, to wherever
        /// DataPortal_Execute runs.
        /// </summary>
        [Serializable()]
        private class DeleteCommand : CommandBase
        {
            private int _id;

            public DeleteCommand(int id)
            {
                _id = id;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    // An open failure is rethrown wrapped together with the connection, before any
                    // command is built.
                    try { cn.Open(); }
                    catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        cm.CommandType = CommandType.StoredProcedure;
                        cm.CommandText = "DeleteFoto";
                        cm.Parameters.AddWithValue("@Id", _id);
                        cm.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
