/*
 * Read-only CSLA list of report groups. It can be created only through the internal factory,
 * because the constructor is private.
 */
using System;
using System.Collections.Generic;
using Csla;
using OtimizaCsla.Data;
using System.Data.SqlClient;
using Csla.Data;



namespace SIV.Library.Relatorios.ServicosRealizados
{
    [Serializable]
    public class ServicosRealizadosTotalizadorList : ReadOnlyListBase<ServicosRealizadosTotalizadorList, ServicosRealizadosTotalizadorChild>
    {
        private List<ServicosRealizadosTotalizadorChild> _itens = new List<ServicosRealizadosTotalizadorChild>();

        #region Business Methods

        /// <summary>
        /// Returns a separate List field, so entries added to it do not become items of the base
        /// collection.
        /// </summary>
        public List<ServicosRealizadosTotalizadorChild> Itens
        {
            get { return _itens; }
        }

        #endregion
       
        #region Factory Methods

        private ServicosRealizadosTotalizadorList()
        { /* Require use of factory methods */ }

        internal static ServicosRealizadosTotalizadorList NewServicosRealizadosTotalizadorList()
        {
            return new ServicosRealizadosTotalizadorList();
        } 
        #endregion
    }
}
