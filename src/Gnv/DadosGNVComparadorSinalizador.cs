using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using Csla;

namespace SIV.Library.Gnv
{
    /// <summary>
    /// Comparador entre os Dados Alterados de GNV e Dados Originais de GNV
    /// </summary>
    [Serializable()]
    public class DadosGNVComparadorSinalizador : BusinessBase<DadosGNVComparadorSinalizador>
    {
        #region Campos

        private OWSSivwin.Data.CilindroItem _caracteristica1;
        private GNVCilindroChild _caracteristica2;
        private int _numeroAlteracoes;
        private int _numeroAlteracoesOld;

        #endregion

        #region Propriedades

        /// <summary>
        /// Número de diferenças entre as características do GNV (int)
        /// </summary>
        public int NumeroAlteracoes { get { return _numeroAlteracoes; } }

        /// <summary>
        /// Número anterior de diferenças antes de uma alteração ser aplicada (int)
        /// </summary>
        public int NumeroAlteracoesOld { get { return _numeroAlteracoesOld; } }

        /// <summary>
        /// Indica se o número de diferenças no GNV é maior que três (bool)
        /// </summary>
        public bool NumeroAlteracoesExcedidas
        {
            get { return (_numeroAlteracoes > 3) ? true : false; }
        }

        /// <summary>
        /// Comparador do campo NumeroSerie (Color). 
        /// _camposIguais = System.Drawing.Color.White;
        /// _camposDiferentes = System.Drawing.Color.Yellow;
        /// </summary>
        public System.Drawing.Color NumeroSerie
        {
            get
            {
                return AplicarCorCorrespondente( _caracteristica2.NumeroSerie == _caracteristica1.NumeroSerie );
            }
        }

        /// <summary>
        /// Comparador do campo FabricanteMarca (Color). 
        /// _camposIguais = System.Drawing.Color.White;
        /// _camposDiferentes = System.Drawing.Color.Yellow;
        /// </summary>
        public System.Drawing.Color FabricanteMarca
        {
            get
            {
                return AplicarCorCorrespondente(_caracteristica2.FabricanteMarca == _caracteristica1.Fabricante);
            }
        }

        /// <summary>
        /// Comparador do campo Capacidade (Color). 
        /// _camposIguais = System.Drawing.Color.White;
        /// _camposDiferentes = System.Drawing.Color.Yellow;
        /// </summary>
        public System.Drawing.Color Capacidade
        {
            get
            {
                return AplicarCorCorrespondente( _caracteristica2.Capacidade == Convert.ToDouble( _caracteristica1.Capacidade ) );
            }
        }

        /// <summary>
        /// Comparador do campo CertificacaoNumero (Color). 
        /// _camposIguais = System.Drawing.Color.White;
        /// _camposDiferentes = System.Drawing.Color.Yellow;
        /// </summary>
        public System.Drawing.Color CertificacaoNumero
        {
            get
            {
                return AplicarCorCorrespondente( _caracteristica2.CertificacaoNumero == _caracteristica1.CertificadoNumero );
            }
        }

        /// <summary>
        /// Comparador do campo DataFabricacao (Color). 
        /// _camposIguais = System.Drawing.Color.White;
        /// _camposDiferentes = System.Drawing.Color.Yellow;
        /// </summary>
        public System.Drawing.Color DataFabricacao
        {
            get
            {
                return AplicarCorCorrespondente( _caracteristica2.DataFabricacao == _caracteristica1.FabricacaoData );
            }
        }

        /// <summary>
        /// Comparador do campo UltimaRequalificacao (Color). 
        /// _camposIguais = System.Drawing.Color.White;
        /// _camposDiferentes = System.Drawing.Color.Yellow;
        /// </summary>
        public System.Drawing.Color UltimaRequalificacao
        {
            get
            {
                return AplicarCorCorrespondente( _caracteristica2.UltimaRequalificacao == _caracteristica1.UltimaRequalificacaoData );
            }
        }

        /// <summary>
        /// Comparador do campo ProximaRequalificacao (Color). 
        /// _camposIguais = System.Drawing.Color.White;
        /// _camposDiferentes = System.Drawing.Color.Yellow;
        /// </summary>
        public System.Drawing.Color ProximaRequalificacao
        {
            get
            {
                return AplicarCorCorrespondente( _caracteristica2.ProximaRequalificacao == _caracteristica1.ProximaRequalificacaoData );
            }
        }

        #endregion

        #region Campos Privados

        private System.Drawing.Color _camposIguais = System.Drawing.Color.White;
        private System.Drawing.Color _camposDiferentes = System.Drawing.Color.Yellow;

        #endregion

        #region Construtores

        /// <summary>
        /// Construtor
        /// </summary>
        private DadosGNVComparadorSinalizador( OWSSivwin.Data.CilindroItem c1, GNVCilindroChild c2 )
        {
            _caracteristica1 = c1;
            _caracteristica2 = c2;

            _caracteristica2.PropertyChanged += _caracteristica_PropertyChanged;

            AtualizarInterface();
        }

        #endregion

        #region Manipuladores de eventos

        void _caracteristica_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            AtualizarInterface();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Comparador de Dados GNV Alterados e Dados GNV Originais
        /// </summary>
        /// <returns>Retorna o comparador dos dois cilindros.</returns>
        public static DadosGNVComparadorSinalizador GetComparador( OWSSivwin.Data.CilindroItem c1, GNVCilindroChild c2 )
        {
            return new DadosGNVComparadorSinalizador( c1, c2 );
        }

        #endregion

        #region Core

        /// <summary>
        /// Obtém o identificador composto pelos números de série dos dois cilindros.
        /// </summary>
        /// <returns>(string)</returns>
        protected override object GetIdValue()
        {
            // Usado para controle de propriedades
            return _caracteristica2.NumeroSerie + ":" + _caracteristica1.NumeroSerie;
        }

        /// <summary>
        /// Método auxiliar para converter valor bool em sinalizador colbor 
        /// </summary>
        /// <returns>System.Drawing.Color</returns>
        private System.Drawing.Color AplicarCorCorrespondente( bool valoresIguais )
        {
            if ( valoresIguais )
                return _camposIguais;

            return _camposDiferentes;
        }

        /// <summary>
        /// Atualiza os atributos de comparação da interface 
        /// </summary>
        private void AtualizarInterface()
        {
            _numeroAlteracoesOld = _numeroAlteracoes;
            _numeroAlteracoes = 0;

            System.Drawing.Color[] cores = { NumeroSerie, FabricanteMarca, Capacidade, CertificacaoNumero, DataFabricacao, UltimaRequalificacao, ProximaRequalificacao };
            foreach ( System.Drawing.Color cor in cores )
            {
                if ( cor == _camposDiferentes )
                    _numeroAlteracoes++;
            }

            base.AttributesHaveChanged();
        }

        #endregion
    }
}
