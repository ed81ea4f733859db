/*
 * Wraps one printer setting row as a read-only child object, built from a reader that other code
 * has already positioned on a row. The internal Get passes the reader to the private constructor,
 * which copies every column into the fields. It never calls Read, so the caller controls
 * iteration, and any column read failure is wrapped in DataReaderException.
 */
using System;
using System.Text;
using Csla.Data;
using Csla;
using System.ComponentModel;

namespace SIV.Library.Impressoras
{
        [Serializable()]
        
        public class ImpressoraViewChildInfo : ReadOnlyBase<ImpressoraViewChildInfo>
        {

            #region Propriedades

            private int _id = 0;
            /// <summary>
            /// Marked as a key for data-binding tools but, unlike the other printer types, not as
            /// an identity column.
            /// </summary>
            [DataObjectField(true, false)]
            public int Id
            {
                get { return _id; }
            }

            private string _documentoNome = string.Empty;
            public string DocumentoNome
            {
                get { return _documentoNome; }
            }

            private string _nomeImpressora = String.Empty;
            public string NomeImpressora
            {
                get { return _nomeImpressora; }
            }

            private int _margemSuperior = 0;

            public int MargemSuperior
            {
                get { return _margemSuperior; }
            }

            private int _margemEsquerda = 0;

            public int MargemEsquerda
            {
                get { return _margemEsquerda; }
            }

            private int _margemInferior = 0;

            public int MargemInferior
            {
                get { return _margemInferior; }
            }

            private int _margemDireita = 0;

            public int MargemDireita
            {
                get { return _margemDireita; }
            }

            private bool _impressaoAutomatica = false;

            public bool ImpressaoAutomatica
            {
                get { return _impressaoAutomatica; }
            }

            private Guid _relatorioId = Guid.Empty;
            public Guid RelatorioId
            {
                get { return _relatorioId; }
            }

            private byte[] _registroVersao;

            public byte[] RegistroVersao
            {
                get { return _registroVersao; }
            }

            /// <summary>
            /// Returns the row id as the identity value CSLA uses for this object.
            /// </summary>
            protected override object GetIdValue()
            {
                return _id;
            }

            #endregion

            #region Factory Methods

            /// <summary>
            /// Internal, so only this assembly builds instances, each from the reader's current
            /// row.
            /// </summary>
            internal static ImpressoraViewChildInfo Get(SafeDataReader dr)
            {
                return new ImpressoraViewChildInfo(dr);
            }

            #endregion

            #region Acesso ao banco de dados

            private ImpressoraViewChildInfo(SafeDataReader dr)
            {
                Fetch(dr);
            }

            private void Fetch(SafeDataReader dr)
            {
                FetchObject(dr);
                FetchChildren(dr);
            }

            private void FetchObject(SafeDataReader dr)
            {

                try
                {
                    _id = dr.GetInt32("Id");
                    _documentoNome = dr.GetString("DocumentoNome");
                    _nomeImpressora = dr.GetString("NomeImpressora");
                    _margemSuperior = dr.GetInt32("MargemSuperior");
                    _margemEsquerda = dr.GetInt32("MargemEsquerda");
                    _margemInferior = dr.GetInt32("MargemInferior");
                    _margemDireita = dr.GetInt32("MargemDireita");
                    _impressaoAutomatica = dr.GetBoolean("ImpressaoAutomatica");
                    _relatorioId = dr.GetGuid("RelatorioId");
                    // The version is cast from the raw indexer, so a null column value fails here
                    // and is wrapped below.
                    _registroVersao = (byte[])dr["RegistroVersao"];
                }
                catch (Exception ex)
                {
                    throw new DataReaderException(ex);
                }
            }

            private void FetchChildren(SafeDataReader dr)
            {
            }

            #endregion
        }
    
}
