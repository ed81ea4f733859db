/*
 * Wraps the static factory and delete calls of ParametrosEmail so that callers receive a Mensagem
 * instead of an exception. Each method starts from a default Mensagem and runs the data portal
 * call inside try/catch. When the call throws, the matching ExceptionHandlerBlock method fills the
 * message by reference. TrySave also checks for a null argument and broken rules before it saves
 * anything.
 */
using System;
using System.Data.SqlClient;
using OtimizaCoreSF;
using SIV.Library;
using Csla;
using Otimiza;

namespace SIV.Library.Parametros
{   
    public partial class ParametrosEmail
    {                
        #region Factory Methods
        /// <remarks>
        /// Método sobreescrito para permitir mensagens espcíficas de erros no banco de dados por IdNaoEncontrado
        /// </remarks>
        public static new Mensagem TryGet(out ParametrosEmail businessObject, bool verificarHasData)
        {
            #region Implementação do TryGet()

            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ParametrosEmail.Get();
            }
            catch (Exception ex)
            {
                // On failure businessObject stays null and the method returns at once. Without
                // that return, the HasData check below would dereference null.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            // HasData is only checked after a successful Get. When verificarHasData is true and no
            // data was found, the message names the runtime type, e.g. "ParametrosEmail". The
            // fetched object is still handed back through businessObject.
            if(verificarHasData && !businessObject.HasData)
            {
                mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
            }

            return mensagem; 
            #endregion
        }
        
        /// <remarks>
        /// Método sobreescrito para permitir mensagens espcíficas de erros no banco de dados por IdNaoEncontrado
        /// </remarks>
        public static new Mensagem TryGet(out ParametrosEmail businessObject)
        {
            // Delegates with verificarHasData set to true, so an empty record counts as an error
            // by default.
            return TryGet(out businessObject, true);
        }
                       
        public static new Mensagem TryNew(out ParametrosEmail businessObject)
        {
            #region Implementação do TryNew()

            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ParametrosEmail.New();
            }
            catch (Exception ex)
            {
                // If New throws, businessObject remains null and only the returned message reports
                // the failure.
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
            #endregion
        }
        
        public static new Mensagem TryDelete(System.Guid id)
        {
            #region Implementação do TryDelete()

            Mensagem mensagem = new Mensagem();

            try
            {
                ParametrosEmail.Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
            #endregion
        }
        
        public static new Mensagem TrySave(ref ParametrosEmail businessObject)
        {
            #region Implementação do ParametrosEmail

            Mensagem mensagem = new Mensagem();

            try
            {
                // The argument is thrown and caught at once so that the message can be built from
                // that exception's stack trace.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                // An invalid object is never saved. The message carries the broken rules text, and
                // the caller's reference is left as it was.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                // ApplyEdit commits pending edit levels before Save. Save returns the saved
                // instance, which is why the parameter is ref. If Save throws, the caller keeps
                // the old reference with the edits already applied.
                businessObject.ApplyEdit();
                businessObject = (ParametrosEmail)businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
            #endregion
        }
        #endregion
    }
}
