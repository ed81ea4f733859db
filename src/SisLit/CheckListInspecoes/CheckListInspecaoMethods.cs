/*
 * Wraps the CheckListInspecao factory and save calls so they return a Mensagem instead of
 * throwing. Each wrapper catches any exception and passes it to the matching ExceptionHandlerBlock
 * handler, which fills the message. The object, when there is one, comes back through an out or
 * ref parameter.
 */
using System;
using Csla;
using OtimizaCoreSF;

namespace SIV.Library.SisLit.CheckListInspecoes
{
    public partial class CheckListInspecao : BusinessBase<CheckListInspecao>
    {
        #region Métodos try
        public static Mensagem TryGet(int id, out CheckListInspecao businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();
            // The out value stays null when Get throws, so callers must check the message before
            // using it.
            businessObject = null;
            try
            {
                businessObject = CheckListInspecao.Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }
            // The optional check turns "fetched but no row found" into a not-found message naming
            // the type, while the fetched object is still handed out.
            if (verificarHasData)
            {
                if (!businessObject.HasData)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado,
                        businessObject.GetType().Name));
                    return mensagem;
                }
            }
            return mensagem;
        }

        public static Mensagem TryGet(int id, out CheckListInspecao businessObject)
        {
            // The short overload always performs the HasData check.
            return TryGet(id, out businessObject, true);
        }

        public static Mensagem TryNew(int inspecaoId, out CheckListInspecao businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = CheckListInspecao.New(inspecaoId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryDelete(int id)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                CheckListInspecao.Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TrySave(ref CheckListInspecao businessObject)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                // Throwing and catching here reuses the exception's stack trace in the
                // null-argument message.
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
                // Invalid objects are never saved; the message lists the broken rules.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido,
                        businessObject.BrokenRulesCollection));
                    return mensagem;
                }

                // ApplyEdit commits any pending BeginEdit level before saving.
                businessObject.ApplyEdit();
                // CSLA's Save returns the saved instance, such as one with the new Id, so the ref
                // argument is replaced; if Save throws, the caller keeps the original object.
                businessObject = businessObject.Save();

            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }
            return mensagem;
        }
        #endregion
    }
}
