/*
 * Gathers the printer settings of eleven reports into one object for editing and saving. The
 * private constructor, reached through GetImpressoras, loads the whole ImpressoraList once and
 * wraps the child under each fixed key in an ImpressoraModelo, so edits through the report
 * properties change the children of that list. Save persists the list, replaces it with the
 * returned one and rewraps the same eleven keys. A validation failure is turned into a message
 * naming the first report found with a broken rule.
 */
using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using SIV.Library.Impressoras;
using Csla.Validation;

namespace SIV.Library.Parametros
{
	public partial class Impressoras
	{
        #region Atributos
        /// <summary>
        /// One wrapper per report, each holding a child of _impressoras. All eleven are replaced
        /// together whenever the list is.
        /// </summary>
        private ImpressoraModelo _ordemServico;
        private ImpressoraModelo _certificadoInspecao;
        private ImpressoraModelo _certificadoAcessibilidade;
        private ImpressoraModelo _selo;
        private ImpressoraModelo _seloAcessibilidadeRodoviario;
        private ImpressoraModelo _seloAcessibilidadeUrbano;
        private ImpressoraModelo _recibo;
        private ImpressoraModelo _servicosRealizados;
        private ImpressoraModelo _naoConformidade;
        private ImpressoraModelo _antt;
        private ImpressoraModelo _citv;

        private ImpressoraList _impressoras;
        #endregion

        #region Propriedades
        public ImpressoraModelo OrdemServico
        {
            get
            {
				return _ordemServico;
            }
        }

        public ImpressoraModelo CertificadoInspecao
        {
            get
            {
				return _certificadoInspecao;
            }
        }

        public ImpressoraModelo CertificadoAcessibilidade
        {
            get
            {
                return _certificadoAcessibilidade;
            }
        }

        public ImpressoraModelo Selo
        {
            get
            {
				return _selo;
            }
        }

        public ImpressoraModelo SeloAcessibilidadeRodoviario
        {
            get
            {
                return _seloAcessibilidadeRodoviario;
            }
        }

        public ImpressoraModelo SeloAcessibilidadeUrbano
        {
            get
            {
                return _seloAcessibilidadeUrbano;
            }
        }

        public ImpressoraModelo Recibo
        {
            get
            {
				return _recibo;
            }
        }

        public ImpressoraModelo ServicosRealizados
        {
            get
            {
				return _servicosRealizados;
            }
        }

		public ImpressoraModelo NaoConformidade
        {
            get
            {
                return _naoConformidade;
            }
        }

        public ImpressoraModelo Antt
        {
            get
            {
                return _antt;
            }
        }
        
        public ImpressoraModelo Citv
        {
            get
            {
                return _citv;
            }
        }

        /// <summary>
        /// Returns the list that currently backs the wrappers. A reference taken before Save still
        /// points to the pre-save list, not to the saved one.
        /// </summary>
        public ImpressoraList ImpressorasLaudoList
        {
            get
            {
                return _impressoras;
            }
        }

		public bool IsSavable
        {
            get
            {
				// True only when all eleven wrapped children are valid. && stops at the first
				// invalid one, so the order of checks decides which IsValid calls run, not the
				// result.
				return _ordemServico.ImpressoraChild.IsValid &&
					   _recibo.ImpressoraChild.IsValid &&
			           _certificadoInspecao.ImpressoraChild.IsValid &&
					   _naoConformidade.ImpressoraChild.IsValid &&					 
					   _selo.ImpressoraChild.IsValid && 
					   _servicosRealizados.ImpressoraChild.IsValid &&					   
					   _seloAcessibilidadeRodoviario.ImpressoraChild.IsValid && 
					   _seloAcessibilidadeUrbano.ImpressoraChild.IsValid &&                       
					   _certificadoAcessibilidade.ImpressoraChild.IsValid &&                       
					   _antt.ImpressoraChild.IsValid && 
					   _citv.ImpressoraChild.IsValid;
            }
        }
				 
        public bool IsValid
        {
            get
            {
				// Delegates to the list's own validity, not to the eleven wrapped children that
				// IsSavable checks one by one.
				return _impressoras.IsValid;
            }
        }


        #endregion


        #region Construtores e SalvarObjetos

        private Impressoras(Guid usuarioId)
        {
            _impressoras = ImpressoraList.Get();

            

            // The key strings select each child. The last two are "ANTT" and "CITV" rather than
            // the property names, and Save repeats the same eleven keys, so a key changed here has
            // to be changed there too.
            _ordemServico 				= new ImpressoraModelo(_impressoras["OrdemServico"]);
            _certificadoInspecao 		= new ImpressoraModelo(_impressoras["CertificadoInspecao"]);
            _certificadoAcessibilidade 	= new ImpressoraModelo(_impressoras["CertificadoAcessibilidade"]);
            _selo                 		= new ImpressoraModelo(_impressoras["Selo"]);
			_seloAcessibilidadeUrbano	= new ImpressoraModelo(_impressoras["SeloAcessibilidadeUrbano"]);
            _seloAcessibilidadeRodoviario = new ImpressoraModelo(_impressoras["SeloAcessibilidadeRodoviario"]);
            _recibo 					= new ImpressoraModelo(_impressoras["Recibo"]);
            _servicosRealizados       	= new ImpressoraModelo(_impressoras["ServicosRealizados"]);
			_naoConformidade			= new ImpressoraModelo(_impressoras["NaoConformidade"]);
            _antt                       = new ImpressoraModelo(_impressoras["ANTT"]);
            _citv                       = new ImpressoraModelo(_impressoras["CITV"]);
        }

		public static Impressoras GetImpressoras()
		{
			// Each call builds a new instance and calls ImpressoraList.Get again, so separate
			// instances do not share wrappers.
			return new Impressoras(Guid.Empty);
		}

        public void Save()
        {
            try
            {
                // Save returns the saved list, which replaces the field. The ImpressoraModelo
                // fields are rebuilt to wrap the children of the saved list.
                _impressoras = _impressoras.Save();
                // Without this rewrap the properties would keep editing children of the pre-save
                // list, and a later Save would not include those edits.
                _ordemServico                 = new ImpressoraModelo(_impressoras["OrdemServico"]);
                _certificadoInspecao          = new ImpressoraModelo(_impressoras["CertificadoInspecao"]);
                _certificadoAcessibilidade    = new ImpressoraModelo(_impressoras["CertificadoAcessibilidade"]);
                _selo                         = new ImpressoraModelo(_impressoras["Selo"]);
                _seloAcessibilidadeUrbano     = new ImpressoraModelo(_impressoras["SeloAcessibilidadeUrbano"]);
                _seloAcessibilidadeRodoviario = new ImpressoraModelo(_impressoras["SeloAcessibilidadeRodoviario"]);
                _recibo                       = new ImpressoraModelo(_impressoras["Recibo"]);
                _servicosRealizados           = new ImpressoraModelo(_impressoras["ServicosRealizados"]);
                _naoConformidade              = new ImpressoraModelo(_impressoras["NaoConformidade"]);
                _antt                         = new ImpressoraModelo(_impressoras["ANTT"]);
                _citv                         = new ImpressoraModelo(_impressoras["CITV"]);
            }					
            catch (ValidationException)
            {
				// Reached only when the list's Save throws ValidationException. _impressoras was
				// not reassigned, so the wrappers still point at the unsaved list whose children
				// are walked here.
				foreach (ImpressoraChild item in _impressoras)
				{
					foreach (BrokenRule erro in item.BrokenRulesCollection)
					{
                        var laudo = SIV.Library.Tabelas.TabelaRelatorios.LaudosRelatorio.Get(item.RelatorioId);

                        // The first broken rule found ends the method. Its child's RelatorioId is
                        // looked up to get the report name, and a new ValidationException carrying
                        // that name and the rule's description replaces the original, so later
                        // rules and children are not reported.
                        throw new ValidationException(string.Format("O relatório {0} não pode ser salvo.\r\n{1}", laudo.Nome, erro.Description));
					}
				}
            }
        }
        #endregion
    }
}
