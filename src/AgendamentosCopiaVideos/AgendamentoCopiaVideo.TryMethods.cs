namespace SIV.Library.AgendamentosCopiaVideos
{
    /// <summary>
    /// Representação da classe AgendamentoCopiaVideo
    /// </summary>
    public partial class AgendamentoCopiaVideo
    {
        #region Factory Methods

        #region TryGet
        /// <summary>
        /// Método que permite buscar o objeto.
        /// </summary>
        /// <param name="id">identificador do objeto que deverá ser buscado.</param>
        /// <param name="businessObject">objeto buscado.</param>
        /// <param name="verificarHasData">Verifica se os dados carregaram no objeto de negócio.</param>
        /// <returns>Caso ocorra algum erro na busca, será retornado uma mensagem explicando o motivo do erro.</returns>
        public static OtimizaCoreSF.Mensagem TryGet(System.Guid id, out AgendamentoCopiaVideo businessObject, bool verificarHasData)
        {

            // An empty Mensagem means success; every path returns one instead of throwing.
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            // Stays null when Get throws, so callers must check the message before using the
            // object.
            businessObject = null;

            #region Tentando buscar o objeto
            try
            {
                businessObject = Get(id);
            }
            catch (System.Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                
                return msg;
            }
            #endregion

            #region Verifica se os dados carregaram no objeto de negócio
            // With verificarHasData false, a missing row returns an object with default values and
            // an empty message.
            if (verificarHasData && !businessObject.HasData)
            {
                msg = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return msg;
            }
            #endregion
            
            return msg;
        }
        
        /// <summary>
        /// Método que permite buscar o objeto.
        /// </summary>
        /// <param name="id">identificador do objeto que deverá ser buscado.</param>
        /// <param name="businessObject">objeto buscado.</param>
        /// <returns>Caso ocorra algum erro na busca, será retornado uma mensagem explicando o motivo do erro.</returns>
        public static OtimizaCoreSF.Mensagem TryGet(System.Guid id, out AgendamentoCopiaVideo businessObject)
        {
            // Checks HasData by default, so a missing id is reported as not found.
            return TryGet(id, out businessObject, true);
        }
        
        #endregion // TryGet

        #region TryNew

        /// <summary>
        /// Método que permite criar um novo objeto.
        /// </summary>
        /// <param name="businessObject">objeto criado.</param>
        /// <returns>Caso ocorra algum erro na criação, será retornado uma mensagem explicando o motivo do erro.</returns>
        public static OtimizaCoreSF.Mensagem TryNew(out AgendamentoCopiaVideo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            #region Tentando criar o objeto
            try
            {
                businessObject = New();
            }
            catch (System.Exception ex)
            {
                // A failure leaves businessObject null, for example when the rule check in
                // DataPortal_Create throws.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
            }
            #endregion

            return msg;
        }

        #endregion // TryNew

        #region TryDelete

        /// <summary>
        /// Método que permite excluir o objeto utilizando o id do objeto.
        /// </summary>
        /// <param name="id">identificador do objeto que deverá ser deletado.</param>
        /// <returns>Caso ocorra algum erro na exclusão, será retornado uma mensagem explicando o motivo do erro.</returns>
        public static OtimizaCoreSF.Mensagem TryDelete(System.Guid id)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            #region Tentando deletar o objeto
            try
            {
                // No permission check runs here before the delete.
                Delete(id);
            }
            catch (System.Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
            }
            #endregion

            return msg;
        }

        #endregion // TryDelete

        #region TrySave

        /// <summary>
        /// Método que tenta salvar o objeto de negócio.
        /// </summary>
        /// <param name="businessObject">objeto que será salvo.</param>
        /// <returns>Caso ocorra algum erro na criação, será retornado uma mensagem explicando o motivo do erro.</returns>
        public static OtimizaCoreSF.Mensagem TrySave(ref AgendamentoCopiaVideo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();

            #region parâmetros válidos

            try
            {
                // A null argument becomes a message that includes the stack trace instead of an
                // exception.
                if (businessObject == null)
                    throw new System.ArgumentNullException("businessObject");
            }
            catch(System.Exception ex)
            {
                msg = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msg; 
            }

            #endregion

            #region Tentando validar o objeto de negócio

            try
            {
                // Invalid objects are never sent to Save, and the broken rules are listed in the
                // message.
                if (!businessObject.IsValid)
                {
                    msg = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return msg;
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions in this step go through the delete handler.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
                return msg;
            }

            #endregion

            #region Tentado salvar o objeto
            try
            {
                // ApplyEdit commits any open BeginEdit level before saving.
                businessObject.ApplyEdit();
                // Save returns a new instance, so the ref argument is replaced. On failure the
                // caller keeps the old reference.
                businessObject = businessObject.Save();
            }
            catch (System.Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
                return msg;
            }
            #endregion

            return msg;
        }

        #endregion // TrySave

        #endregion
    }
}
