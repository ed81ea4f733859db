using System;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using Csla.Data;
using OtimizaCoreSF;
namespace SIV.Library.SERPRO.Tabelas.CombustiveisSerpro {
    /// <summary>
    /// Combustivel é um singleton de leitura/gravação (read-write).<br/>
    /// Esse é um business object gerado por CSLA.NET Object Generator.
    /// </summary>
    public partial class CombustivelSerpro : BusinessBase<CombustivelSerpro> {
        #region Métodos

        /// <summary>
        /// Se a variavel id é uma caracteristica válida, chama o DataPortal para retornar o objeto preenchido. (Obrigatório psssar o id)
        /// </summary>
        /// <param name="id">Id do objeto a ser recuperado</param>
        /// <returns>Um objeto do tipo <see cref="Combustivel"/> preenchido <see cref="DataPortal"/>.</returns>
        public static Mensagem TryGet(Guid id, out CombustivelSerpro businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = CombustivelSerpro.Get(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);

                return mensagem;
            }
            
            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }
            return mensagem;
        }

        /// <summary>
        /// Se a variavel id é uma caracteristica válida, chama o DataPortal para retornar o objeto preenchido. (Obrigatório psssar o id)
        /// </summary>
        /// <param name="id">Id do objeto a ser recuperado</param>
        /// <returns>Um objeto do tipo <see cref="Combustivel"/> preenchido <see cref="DataPortal"/>.</returns>
        public static Mensagem TryGet(Guid id, out CombustivelSerpro businessObject)
        {
            return TryGet(id, out businessObject, true);
        }



        /// <summary>
        /// Cria um novo objeto do tipo <see cref="Combustivel"/>.
        /// </summary>
        /// <returns>Um novo objeto <see cref="Combustivel"/> que foi criado.</returns>
        public static Mensagem TryNew(out CombustivelSerpro businessObject) {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try {
                businessObject = CombustivelSerpro.New();
            } catch (Exception ex) {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);

                return mensagem;
            }

            return mensagem;
        }

        /// <summary>
        /// Deleta <see cref="Combustivel"/>
        /// </summary>
        public static Mensagem TryDelete(Guid id) {
            Mensagem mensagem = new Mensagem();
            try {
                CombustivelSerpro.Delete(id);
            } catch (Exception ex) {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
                return mensagem;
            }
            return mensagem;
        }

        /// <summary>
        /// Deleta <see cref="Combustivel"/>
        /// </summary>
        public static Mensagem TryDeleteAll() {
            Mensagem mensagem = new Mensagem();
            try {
                CombustivelSerpro.DeleteAll();
            } catch (Exception ex) {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
                return mensagem;
            }
            return mensagem;
        }

        /// <summary>
        /// Salva o objeto <see cref="Combustível"/>.
        /// </summary>
        public static Mensagem TrySave(ref CombustivelSerpro businessObject) {
            Mensagem mensagem = new Mensagem();
            try {
                if (businessObject == null) {
                    throw new ArgumentNullException("businessObject");
                }
            } catch (Exception ex) {
                mensagem = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try {
                if (!businessObject.IsValid) {
                    mensagem = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            } catch (Exception ex) {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
                return mensagem;
            }
            return mensagem;
        }
        #endregion
    }
}
