/*
 * Wraps each CorSerproViewListInfo query (by filter, with sort order, by row range, by id, by
 * code, and a count) in a method that returns a Mensagem instead of throwing. Each wrapper sets
 * its out value to a default, calls the matching static method, and passes any exception to
 * ExceptionHandlerBlock.CatchGetBlock together with the message by reference. Callers must check
 * the returned message before they trust the out value.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using OtimizaCsla;
using Csla.Data;
using OtimizaCoreSF;


namespace SIV.Library.SERPRO.Tabelas.CoresSerpro {
	/// <summary>
	/// CorViewListInfo (read only list).<br/>
	/// This is a generated <see cref="CorViewListInfo"/> business object.
	/// </summary>
    public partial class CorSerproViewListInfo : ReadOnlyListBase<CorSerproViewListInfo, CorSerproViewChildInfo>
    {
        /// <summary>
        /// Try Get Lista
        /// </summary>
        public static Mensagem TryGet(string filter, out CorSerproViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            // This is set before the call so the out parameter stays null whenever Get throws.
            businessObject = null;
            try
            {
                businessObject = CorSerproViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                // The exception goes to CatchGetBlock with mensagem by reference and is not
                // rethrown here, so the returned message is the caller's only sign of failure.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);                
            }
            // Unlike CombustivelSerpro.TryGet, this makes no HasData check. An empty list comes
            // back with the untouched new Mensagem.
            return mensagem;
        }

        /// <summary>
        /// Try Get Lista
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, out CorSerproViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                // This follows the same pattern as above, with the sort order also handed to Get.
                businessObject = CorSerproViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Try Get Lista
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out CorSerproViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                // rowStart and rowEnd are passed to Get unchanged. This wrapper does not check
                // their range or their order.
                businessObject = CorSerproViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Try Get Lista
        /// </summary>
        public static Mensagem TryGetById(Guid id, out CorSerproViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                // The id lookup returns a list. Nothing here checks whether that list has any
                // entries.
                businessObject = CorSerproViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Try Get Lista
        /// </summary>
        public static Mensagem TryGetByCodigo(string codigo, out CorSerproViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = CorSerproViewListInfo.GetByCodigo(codigo);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
        
        /// <summary>
        /// Try GetCount Lista
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem mensagem = new Mensagem();
            // A failed call leaves count at 0, which is the same value as a filter that matches
            // nothing. Only the returned message tells the two cases apart.
            count = 0;
            try
            {
                count = CorSerproViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
    }
}
