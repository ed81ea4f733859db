using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using PrincipalLibrary;
using OtimizaCoreSF;
using SIVWinMensagens;
using PrincipalLibrary.Historicos;

namespace SIV.Library.Servicos
{
    public partial class Servico : HistoricoBusinessBase<Servico>
    {
        #region TrySave

        /// <summary>
        /// Salva um objeto tratando as possíveis exceções
        /// </summary>
        /// <param name="businessObject">Objeto de negócio a ser salvo</param>
        /// <returns>Retorna uma mensagem de retorno. Caso esta seja null, não houve nada a reportar</returns>
        static public Mensagem TrySave(ref Servico businessObject)
        {
            Mensagem msg = new Mensagem();

            #region Validações de entrada

            try
            {
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                msg = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msg;
            }

            try
            {
                if (!businessObject.IsValid)
                {
                    msg = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return msg;
                }

                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
            }

            #endregion

            return msg;
        }

        #endregion

        #region TryGet

        /// <summary>
        /// Carrega um objeto tratando as possíveis exceções
        /// </summary>
        /// <param name="servicoId">Identificador do objeto a ser carregado</param>
        /// <param name="businessObject">Objeto de negócio a ser carregado</param>
        /// <returns>Retorna uma mensagem de retorno. Caso esta seja null, não houve nada a reportar</returns>
        static public Mensagem TryGet(int servicoId, out Servico businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = Servico.GetServico(servicoId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        #endregion

        #region Classes Auxiliares

        [Serializable()]
        private class Criteria
        {
            public int Id;
            public Criteria(int id)
            {
                Id = id;
            }
        }

        [Serializable()]
        private class CreateCriteria
        {
            public TipoServicoEnum TipoServico;
            public int TipoVeiculoId;
            public Guid UnidadeOrganizacionalId;
            public CreateCriteria(TipoServicoEnum tipoServico, int tipoVeiculoId, Guid unidadeId)
            {
                TipoServico = tipoServico;
                TipoVeiculoId = tipoVeiculoId;
                UnidadeOrganizacionalId = unidadeId;
            }
        }

        [Serializable()]
        private class GetProximoPrismaCommand : CommandBase
        {
            private int _proximoPrisma;

            public int ProximoPrisma
            {
                get { return _proximoPrisma + 1; }
            }

            protected override void DataPortal_Execute()
            {
                // Cria a conexão com acesso ao banco de dados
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

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // Preenche o comando que será executado
                        cm.CommandType = CommandType.StoredProcedure;
                        cm.CommandText = "GetProximoPrisma";

                        object resultado = cm.ExecuteScalar();
                        // Caso a consulta não retorne nada, ele atribui 0 à variável _proximoPrisma
                        if (resultado == null || resultado is DBNull)
                        {
                            this._proximoPrisma = 0;
                        }
                        else
                        {
                            this._proximoPrisma = (int)resultado;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Command que marca como Cancelado todos os servicos em que o DataLimiteRetorno for menor que a data atual do sistema
        /// e que não possuam inspeções, ou possuam inspeções com status Não Executado ou Cancelada
        /// </summary>
        [Serializable()]
        private class UpdateStatusCommand : CommandBase
        {
            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (System.Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    // Preenche o comando que será executado
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string commandText = string.Format(
                            "UPDATE Servicos " +
                            "SET Servicos.Status = {0} " +
                            "FROM Servicos " +
                            "     LEFT JOIN Inspecoes ON Servicos.Id = Inspecoes.ServicoId " +
                            "WHERE Servicos.DataLimiteRetorno < @DataAtual AND Servicos.Status = {1} AND (Inspecoes.Status != 0 or Inspecoes.ServicoId IS NULL)",
                            (int)StatusServico.Cancelada,
                            (int)StatusServico.Ativa);

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;
                        cm.Parameters.AddWithValue("@DataAtual", Otimiza.InternalDateTime.Now.ToString("s"));

                        try
                        {
                            //Executa o comando que altera o banco de dados
                            cm.ExecuteNonQuery();
                        }
                        catch (SqlException ex)
                        {
                            CheckDataBaseRules(ex);
                        }
                    }
                }
            }

            private void CheckDataBaseRules(SqlException ex)
            {
                if (ex.Number == 50000)
                    throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);

                throw ex;
            }
        }

        #endregion
    }
}
