/*
 * Holds one set of vehicle characteristics as a CSLA editable business object that is created,
 * fetched, inserted, updated and deleted through the data portal, each operation running a stored
 * procedure on its own connection. Property setters normalise input, skip unchanged values and
 * call PropertyHasChanged, which marks the object dirty and re-runs the rules bound to that
 * property. Validation depends on two pieces of state, the service type fixed at creation or fetch
 * and the ConsultouBin flag, so the same record is checked differently for LaudoSerpro, LaudoRQA
 * and other services. Static helpers copy characteristics between records, work out the load
 * capacity and move a Servico from its current characteristic to a fresh saved copy.
 */
using System;
using Csla;
using Csla.Data;
using Csla.Validation;
using CoreLibrary;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIV.Library.SERPRO.Caracteristicas {

    /// <summary>
    /// Propriedades utilizadas para o cadastro das caracteristicas da consulta do SERPRO
    /// </summary>
    [global::System.Serializable]
    public class CaracteristicaSerpro : PrincipalLibrary.Historicos.HistoricoBusinessBase<CaracteristicaSerpro>
    {
        #region Variáveis de Estado

        /// <summary>
        /// UI state only: NonSerialized keeps it out of any serialized copy, and NotUndoable keeps
        /// CSLA's n-level undo from restoring it on CancelEdit.
        /// </summary>
        [NonSerialized, NotUndoable]
        private Boolean _readOnly;

        /// <summary>
        /// Starts true for objects built in memory, but deserialization skips field initializers,
        /// so a copy produced by serialization holds false until a caller sets it again.
        /// </summary>
        [NonSerialized, NotUndoable]
        private Boolean _enabled = true;

        #region Atributos

        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Has no setter: only DataPortal_Create, from CreateCriteria, and FetchObject assign it,
        /// and the LaudoSerpro and LaudoRQA rules read it to decide which checks apply.
        /// </summary>
        private SIV.Library.Servicos.TipoServicoEnum _tipoServico;
        private Int32 _servicoId = 0;
        /// <summary>
        /// Gates the conditional LaudoSerpro rules: while it is false, StringRequiredLaudoSerpro
        /// and StringMaxLengthLaudoSerpro accept every value.
        /// </summary>
        private Boolean _consultouBin = false;
        private String _renavam = string.Empty;
        private Guid _especieVeiculoId = Guid.Empty;
        /// <summary>
        /// Lookup descriptions start as the literal "N/I" rather than empty, so required-text rules
        /// on them pass on a new object until the text is cleared; the paired Id fields start as
        /// Guid.Empty.
        /// </summary>
        private String _especieVeiculo = "N/I";
        private Guid _tipoVeiculoId = Guid.Empty;
        private String _tipoVeiculo = "N/I";
        private Guid _marcaModeloId = Guid.Empty;
        private String _marcaModelo = "N/I";
        private String _placa = string.Empty;
        private Int32 _potencia = 0;
        private Int32 _cilindradas = 0;
        private Guid _corId = Guid.Empty;
        private String _cor = "N/I";
        private Guid _combustivelId = Guid.Empty;
        private String _combustivel = "N/I";
        private Int32 _capacidadePassageiros = 0;
        private Double _capacidadeCarga = 0;
        private Double _tara = 0;
        private Double _pbt = 0;
        private Double _cmt = 0;
        /// <summary>
        /// Zero means the year is not informed: AnoFabricacaoString and AnoModeloString show 0 as
        /// an empty string and turn an empty string back into 0.
        /// </summary>
        private Int32 _anoFabricacao = 0;
        private Int32 _anoModelo = 0;
        private String _chassi = string.Empty;
        private Int32 _chassiTipoRemarcacao = 0;
        private String _tipoMontagem = string.Empty;
        private Int32 _numeroEixos = 0;
        private String _numeroEixosAuxiliar = string.Empty;
        private String _numeroEixosTraseiro = string.Empty;
        private String _carrocaria = "N/I";
        private Guid _carrocariaId = Guid.Empty;
        private String _municipio = string.Empty;
        private Guid _municipioId = Guid.Empty;
        private String _uf = string.Empty;
        private Int32 _notaFiscalVeiculoNumero = 0;
        private Byte[] _registroVersao;

        #endregion

        #endregion

        #region Propriedades de Negócio

        #region Criação de Propriedades

        /// <summary>
        /// Obtém ou define um valor do tipo "bool" indicando se a propriedade pode ser alterada pelo pai
        /// </summary>
        [NotNotifyPropertyChange]
        public bool ReadOnly
        {
            // A plain holder with no change notice or dirty marking;
            // GerarCaracteristicaParaAlteracao leaves it out of the property copy.
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "bool" indicando se a propriedade está habilitada
        /// </summary>
        [NotNotifyPropertyChange]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        #endregion

        /// <summary>
        /// Obtém ou define um valor do tipo "Guid" indicando o identificador de "Id"
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public Guid Id
        {
            // Read-only: the key changes only through FetchObject, and GetIdValue exposes the same
            // field to CSLA.
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "TipoServicoEnum" indicando o identificador de "TipoServico"
        /// </summary>
        public SIV.Library.Servicos.TipoServicoEnum TipoServico
        {
			// Exposed read-only because the rule set depends on it; a record under another service
			// type has to be created through NewCaracteristica with that type.
			get
			{
                return _tipoServico;
			}
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "Int32" indicando o identificador de "ServicoId"
        /// </summary>
        public Int32 ServicoId
        {
            get
            {
                return _servicoId;
            }
            set
            {
                // The equality check stops a repeated value from marking the object dirty or
                // re-running rules; every setter below uses the same guard.
                if (!_servicoId.Equals(value))
                {
                    _servicoId = value;
                    PropertyHasChanged("ServicoId");
                }
            }
        }

		public Boolean ConsultouBin
        {
            get
            {
                return _consultouBin;
            }
            set
            {
                if (!_consultouBin.Equals(value))
                {
                    _consultouBin = value;
                    PropertyHasChanged("ConsultouBin");
                    // After the property's own rules, the full rule set is re-run. The conditional
                    // rules on EspecieVeiculo, TipoVeiculo, Cor, Combustivel, Chassi, Carrocaria
                    // and TipoMontagem depend on this flag but are bound to other properties, so
                    // without this pass their broken state would be stale.
                    ValidationRules.CheckRules();
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "Renavam"
        /// </summary>
        public String Renavam
        {
            get
            {
                return _renavam;
            }
            set
            {
                // Null becomes empty and surrounding spaces are dropped before the comparison, so
                // " 123 " and "123" count as the same value and raise no change; every string
                // setter here follows this pattern.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_renavam.Equals(value))
                {
                    _renavam = value;
                    PropertyHasChanged("Renavam");
                }
            }
        }

        /// <summary>
        /// Campo usado apenas para a formatação do Renavam, não representa realmente um atributo das caractetirísticas
        /// </summary>
        [NotNotifyPropertyChange]
        public String RenavamFormatado
        {
            // Reads the same field as Renavam, so both names always show the same text; the two
            // properties differ only in how they accept input.
            get
            {
                return _renavam;
            }
            set
            {
                if (value == null) value = string.Empty;
                
                value = value.Trim();

                // Non-empty input is left-padded with zeros to eleven characters, so "12345"
                // becomes "00000012345". PadLeft does not cut longer input, so a 12-character
                // value passes through here and is caught by RenavamRule.
                if (!value.Equals(string.Empty))
                    value = value.PadLeft(11, '0');

                if (!_renavam.Equals(value))
                {
                    // Goes through the Renavam setter, so the Renavam change is raised and its
                    // rules run; then this name is announced as well.
                    Renavam = value;
                    PropertyHasChanged("RenavamFormatado");
                }
            }
        }

		public Guid EspecieVeiculoId
        {
            get
            {
                return _especieVeiculoId;
            }
            set
            {
                if (!_especieVeiculoId.Equals(value))
                {
                    _especieVeiculoId = value;
                    PropertyHasChanged("EspecieVeiculoId");
					// The description is looked up by the new Id and written straight to the
					// field, so no change notice or rule check is raised for EspecieVeiculo
					// itself. The rule pass started by PropertyHasChanged above has already run
					// with the old description. The lookup runs on every change, including a
					// change to Guid.Empty.
					_especieVeiculo = SIV.Library.SERPRO.Tabelas.EspeciesSerpro.EspecieSerpro.Get(_especieVeiculoId).Nome;
				}
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "EspecieVeiculo"
        /// </summary>
        public String EspecieVeiculo
        {
            get
            {
                return _especieVeiculo;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_especieVeiculo.Equals(value))
                {
                    _especieVeiculo = value;
                    PropertyHasChanged("EspecieVeiculo");
                }
            }
        }

		public Guid TipoVeiculoId
        {
            get
            {
                return _tipoVeiculoId;
            }
            set
            {
                if (!_tipoVeiculoId.Equals(value))
                {
                    _tipoVeiculoId = value;
                    PropertyHasChanged("TipoVeiculoId");
					// Same pattern as EspecieVeiculoId: the lookup runs after the change notice
					// and writes the description field directly, without notifying TipoVeiculo.
					_tipoVeiculo = SIV.Library.SERPRO.Tabelas.TiposVeiculosSerpro.TipoVeiculoSerpro.Get(_tipoVeiculoId).Nome;
				}
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "TipoVeiculo"
        /// </summary>
        public String TipoVeiculo
        {
            get
            {
                return _tipoVeiculo;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_tipoVeiculo.Equals(value))
                {
                    _tipoVeiculo = value;
                    PropertyHasChanged("TipoVeiculo");
                }
            }
        }

		public Guid MarcaModeloId
        {
            get
            {
                return _marcaModeloId;
            }
            set
            {
                if (!_marcaModeloId.Equals(value))
                {
                    _marcaModeloId = value;
                    PropertyHasChanged("MarcaModeloId");
					// Same pattern as EspecieVeiculoId; because MarcaModelo is written to the
					// field directly, its unconditional required rule is not re-run by this
					// change.
					_marcaModelo = SIV.Library.SERPRO.Tabelas.MarcasModelosSerpro.MarcaModeloSerpro.Get(_marcaModeloId).Nome;
				}
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "MarcaModelo"
        /// </summary>
        public String MarcaModelo
        {
            get
            {
                return _marcaModelo;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_marcaModelo.Equals(value))
                {
                    _marcaModelo = value;
                    PropertyHasChanged("MarcaModelo");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "Placa"
        /// </summary>
        public String Placa
        {
            get
            {
                return _placa;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_placa.Equals(value))
                {
                    _placa = value;
                    PropertyHasChanged("Placa");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "Int32" indicando o identificador de "Potencia"
        /// </summary>
        public Int32 Potencia
        {
            get
            {
                return _potencia;
            }
            set
            {
                if (!_potencia.Equals(value))
                {
                    _potencia = value;
                    PropertyHasChanged("Potencia");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "Int32" indicando o identificador de "Cilindradas"
        /// </summary>
        public Int32 Cilindradas
        {
            get
            {
                return _cilindradas;
            }
            set
            {
                if (!_cilindradas.Equals(value))
                {
                    _cilindradas = value;
                    PropertyHasChanged("Cilindradas");
                }
            }
        }

		public Guid CorId
        {
            get
            {
                return _corId;
            }
            set
            {
                if (!_corId.Equals(value))
                {
                    _corId = value;
                    PropertyHasChanged("CorId");
					// Same pattern as EspecieVeiculoId: the lookup rewrites the Cor field without
					// a change notice or a rule check.
					_cor = SIV.Library.SERPRO.Tabelas.CoresSerpro.CorSerpro.Get(_corId).Nome;
				}
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "Cor"
        /// </summary>
        public String Cor
        {
            get
            {
                return _cor;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_cor.Equals(value))
                {
                    _cor = value;
                    PropertyHasChanged("Cor");
                }
            }
        }

		public Guid CombustivelId
        {
            get
            {
                return _combustivelId;
            }
            set
            {
                if (!_combustivelId.Equals(value))
                {
                    _combustivelId = value;
                    PropertyHasChanged("CombustivelId");
					// Same pattern as EspecieVeiculoId: the lookup rewrites the Combustivel field
					// without a change notice or a rule check.
					_combustivel = SIV.Library.SERPRO.Tabelas.CombustiveisSerpro.CombustivelSerpro.Get(_combustivelId).Nome;
				}
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "Combustivel"
        /// </summary>
        public String Combustivel
        {
            get
            {
                return _combustivel;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_combustivel.Equals(value))
                {
                    _combustivel = value;
                    PropertyHasChanged("Combustivel");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "Int32" indicando o identificador de "CapacidadePassageiros"
        /// </summary>
        public Int32 CapacidadePassageiros
        {
            get
            {
                return _capacidadePassageiros;
            }
            set
            {
                if (!_capacidadePassageiros.Equals(value))
                {
                    _capacidadePassageiros = value;
                    PropertyHasChanged("CapacidadePassageiros");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "Double" indicando o identificador de "CapacidadeCarga"
        /// </summary>
        public Double CapacidadeCarga
        {
            get
            {
                return _capacidadeCarga;
            }
            set
            {
                if (!_capacidadeCarga.Equals(value))
                {
                    // The guard compares the unrounded input with the stored rounded value. With
                    // 1.23 stored, setting 1.234 stores 1.23 again and still raises the change;
                    // stored values keep at most two decimals.
                    _capacidadeCarga = Math.Round(value, 2);
                    PropertyHasChanged("CapacidadeCarga");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "Double" indicando o identificador de "Tara"
        /// </summary>
        public Double Tara
        {
            get
            {
                return _tara;
            }
            set
            {
                if (!_tara.Equals(value))
                {
                    // Rounded to two decimals, like CapacidadeCarga, with the same comparison of
                    // the unrounded input.
                    _tara = Math.Round(value, 2);
                    PropertyHasChanged("Tara");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "Double" indicando o identificador de "Pbt"
        /// </summary>
        public Double Pbt
        {
            get
            {
                return _pbt;
            }
            set
            {
                if (!_pbt.Equals(value))
                {
                    _pbt = Math.Round(value, 2);
                    PropertyHasChanged("Pbt");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "Double" indicando o identificador de "Cmt"
        /// </summary>
        public Double Cmt
        {
            get
            {
                return _cmt;
            }
            set
            {
                if (!_cmt.Equals(value))
                {
                    _cmt = Math.Round(value, 2);
                    PropertyHasChanged("Cmt");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "Int32" indicando o identificador de "AnoFabricacao"
        /// </summary>
        public Int32 AnoFabricacao
        {
            get
            {
                return _anoFabricacao;
            }
            set
            {
                if (!_anoFabricacao.Equals(value))
                {
                    _anoFabricacao = value;
                    PropertyHasChanged("AnoFabricacao");
                }
            }
        }

        [NotNotifyPropertyChange]
        public String AnoFabricacaoString
        {
            get
            {
                // Zero is shown as an empty string so an unset year displays blank; a stored 7
                // gives "7".
                if (_anoFabricacao.ToString().Equals("0"))
                    return string.Empty;
                else
                    return _anoFabricacao.ToString();
            }
            set
            {
                // The comparison runs on the text before an empty value is mapped to "0". Setting
                // "" while the year is 0 still enters the block, stores 0 again and marks the
                // object dirty. Non-numeric text makes Convert.ToInt32 throw FormatException, and
                // a null value is converted to 0.
                if (!_anoFabricacao.ToString().Equals(value))
                {
                    if (value == string.Empty) value = "0";
                    _anoFabricacao = Convert.ToInt32(value);
                    // Both names are announced so bindings on either the number or the text
                    // refresh; the rules bound to AnoFabricacao run through the first call.
                    PropertyHasChanged("AnoFabricacao");
                    PropertyHasChanged("AnoFabricacaoString");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "Int32" indicando o identificador de "AnoModelo"
        /// </summary>
        public Int32 AnoModelo
        {
            get
            {
                return _anoModelo;
            }
            set
            {
                if (!_anoModelo.Equals(value))
                {
                    _anoModelo = value;
                    PropertyHasChanged("AnoModelo");
                }
            }
        }

        [NotNotifyPropertyChange]
        public String AnoModeloString
        {
            get
            {
                if (_anoModelo.ToString().Equals("0"))
                    return string.Empty;
                else
                    return _anoModelo.ToString();
            }
            set
            {
                // Same conversion as AnoFabricacaoString: "" enters the block even when the year
                // is already 0, null becomes 0 and non-numeric text throws.
                if (!_anoModelo.ToString().Equals(value))
                {
                    if (value == string.Empty) value = "0";
                    _anoModelo = Convert.ToInt32(value);
                    PropertyHasChanged("AnoModelo");
                    PropertyHasChanged("AnoModeloString");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "Chassi"
        /// </summary>
        public String Chassi
        {
            get
            {
                return _chassi;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_chassi.Equals(value))
                {
                    _chassi = value;
                    PropertyHasChanged("Chassi");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "Int32" indicando o identificador de "ChassiTipo"
        /// </summary>
        public Int32 ChassiTipoRemarcacao
        {
            get
            {
                return _chassiTipoRemarcacao;
            }
            set
            {
                if (!_chassiTipoRemarcacao.Equals(value))
                {
                    _chassiTipoRemarcacao = value;
                    PropertyHasChanged("ChassiTipoRemarcacao");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "TipoMontagem"
        /// </summary>
        public String TipoMontagem
        {
            get
            {
                return _tipoMontagem;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_tipoMontagem.Equals(value))
                {
                    _tipoMontagem = value;
                    PropertyHasChanged("TipoMontagem");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "Int32" indicando o identificador de "NumeroEixos"
        /// </summary>
        public Int32 NumeroEixos
        {
            get
            {
                return _numeroEixos;
            }
            set
            {
                if (!_numeroEixos.Equals(value))
                {
                    _numeroEixos = value;
                    PropertyHasChanged("NumeroEixos");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "NumeroEixosAuxiliar"
        /// </summary>
        public String NumeroEixosAuxiliar
        {
            get
            {
                return _numeroEixosAuxiliar;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_numeroEixosAuxiliar.Equals(value))
                {
                    _numeroEixosAuxiliar = value;
                    PropertyHasChanged("NumeroEixosAuxiliar");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "NumeroEixosTraseiro"
        /// </summary>
        public String NumeroEixosTraseiro
        {
            get
            {
                return _numeroEixosTraseiro;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_numeroEixosTraseiro.Equals(value))
                {
                    _numeroEixosTraseiro = value;
                    PropertyHasChanged("NumeroEixosTraseiro");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "Carrocaria"
        /// </summary>
        public String Carrocaria
        {
            get
            {
                return _carrocaria;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_carrocaria.Equals(value))
                {
                    _carrocaria = value;
                    PropertyHasChanged("Carrocaria");
                }
            }
        }

		public Guid CarrocariaId
        {
            get
            {
                return _carrocariaId;
            }
            set
            {
                if (!_carrocariaId.Equals(value))
                {
                    _carrocariaId = value;
                    PropertyHasChanged("CarrocariaId");
					// Same pattern as EspecieVeiculoId: the lookup rewrites the Carrocaria field
					// without a change notice or a rule check.
					_carrocaria = SIV.Library.SERPRO.Tabelas.TiposCarroceriasSerpro.TipoCarroceriaSerpro.Get(_carrocariaId).Nome;
				}
            }
        }

		public Guid MunicipioId
        {
            get
            {
                return _municipioId;
            }
            set
            {
                if (!_municipioId.Equals(value))
                {
                    _municipioId = value;
                    PropertyHasChanged("MunicipioId");
					// Same pattern as the other Id setters, except that the text comes from the
					// lookup's Municipio member rather than Nome.
					_municipio = SIV.Library.SERPRO.Tabelas.MunicipiosSerpro.MunicipioSerpro.Get(_municipioId).Municipio;
				}
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "Municipio"
        /// </summary>
        public String Municipio
        {
            get
            {
                return _municipio;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_municipio.Equals(value))
                {
                    _municipio = value;
                    PropertyHasChanged("Municipio");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "String" indicando o identificador de "Uf"
        /// </summary>
        public String Uf
        {
            get
            {
                return _uf;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_uf.Equals(value))
                {
                    _uf = value;
                    PropertyHasChanged("Uf");
                }
            }
        }

        /// <summary>
        /// Obtém ou define um valor do tipo "Int32" indicando o identificador de "NotaFiscalVeiculoNumero"
        /// </summary>
        public Int32 NotaFiscalVeiculoNumero
        {
            get
            {
                return _notaFiscalVeiculoNumero;
            }
            set
            {
                if (!_notaFiscalVeiculoNumero.Equals(value))
                {
                    _notaFiscalVeiculoNumero = value;
                    PropertyHasChanged("NotaFiscalVeiculoNumero");
                }
            }
        }

		[NotNotifyPropertyChange]
        public String NotaFiscalVeiculoNumeroString
        {
            get
            {
                if (_notaFiscalVeiculoNumero == 0)
                    return String.Empty;
                else
					return _notaFiscalVeiculoNumero.ToString();
            }
            set
            {
                // Unlike the year wrappers, empty or null is mapped to "0" before the comparison,
                // so clearing an already-zero number does nothing. Non-numeric text still makes
                // Convert.ToInt32 throw, and "-5" is accepted here and then flagged by
                // NotaFiscalVeiculoNumeroStringRule.
                if (string.IsNullOrEmpty(value))
                    value = "0";

                if (!_notaFiscalVeiculoNumero.ToString().Equals(value))
                {
                    _notaFiscalVeiculoNumero = Convert.ToInt32(value);
                    PropertyHasChanged("NotaFiscalVeiculoNumeroString");
                    PropertyHasChanged("NotaFiscalVeiculoNumero");
                }
            }
        }
		
		/// <summary>
		/// Has no setter: the value comes only from the database, through FetchObject or the insert
		/// and update output parameter.
		/// </summary>
		[NotNotifyPropertyChange]
        public Byte[] RegistroVersao
        {
            get
            {
                return _registroVersao;
            }
        }

        #endregion
        
        #region Métodos de Acesso

        /// <summary>
        /// Indica o identificador desta instância.
        /// </summary>
        /// <returns>Identificador desta instância.</returns>
        protected override object GetIdValue()
        {
            // CSLA uses this value as the object's identity, which is the in-memory or fetched
            // _id.
            return _id;
        }

        #endregion
    
        #region Métodos de Validação

        /// <summary>
        /// Shared per-type rule, so it is static and reaches instance state only through the target
        /// argument. It passes any value unless the record is LaudoSerpro with ConsultouBin set,
        /// and only then defers to CommonRules.StringRequired. A LaudoRQA record with an empty Cor
        /// passes.
        /// </summary>
        private static bool StringRequiredLaudoSerpro(object target, RuleArgs e)
        {
            CaracteristicaSerpro obj = (CaracteristicaSerpro)target;
            if (obj._tipoServico != SIV.Library.Servicos.TipoServicoEnum.LaudoSerpro || !obj._consultouBin)
                return true;
            return CommonRules.StringRequired(target, e);
        }

        /// <summary>
        /// Uses the same gate as StringRequiredLaudoSerpro around CommonRules.StringMaxLength; the
        /// MaxLengthRuleArgs given at registration carries the limit.
        /// </summary>
        private static bool StringMaxLengthLaudoSerpro(object target, RuleArgs e)
        {
            CaracteristicaSerpro obj = (CaracteristicaSerpro)target;
            if (obj._tipoServico != SIV.Library.Servicos.TipoServicoEnum.LaudoSerpro || !obj._consultouBin)
                return true;
            return CommonRules.StringMaxLength(target, e);
        }

        private void AddCustomRules()
        {
            //Aqui podem ser adicionadas regras de validação específicas deste objeto
        }

        /// <summary>
        /// Rules added here are per-type, so CSLA registers them once for all instances; each rule
        /// is therefore a static method that reads the object through its target argument.
        /// </summary>
        private void AddCommonRules()
        {
            // The RenavamFormatado getter returns the same text as Renavam, so its effective limit
            // is the eleven characters checked on Renavam below and by RenavamRule.
            ValidationRules.AddRule(CommonRules.StringMaxLength,
               new CommonRules.MaxLengthRuleArgs("RenavamFormatado", 72));

            ValidationRules.AddRule(CommonRules.StringMaxLength,
				new CommonRules.MaxLengthRuleArgs("Renavam", 11));

            // The required rules below read _tipoServico and _consultouBin from the object each
            // time they run. They require the fields below only for LaudoSerpro records
            // already filled from the registry lookup.
			ValidationRules.AddRule(StringRequiredLaudoSerpro,
                "EspecieVeiculo");

			ValidationRules.AddRule(CommonRules.StringMaxLength,
				new CommonRules.MaxLengthRuleArgs("EspecieVeiculo", 50));

			ValidationRules.AddRule(StringRequiredLaudoSerpro,
                "TipoVeiculo");

			ValidationRules.AddRule(CommonRules.StringMaxLength,
				new CommonRules.MaxLengthRuleArgs("TipoVeiculo", 50));

			// MarcaModelo is required for every service type, unlike the conditional fields. The
			// default "N/I" satisfies the rule on a new object, and an empty value breaks it.
			ValidationRules.AddRule(CommonRules.StringRequired,
                "MarcaModelo");

			ValidationRules.AddRule(CommonRules.StringMaxLength,
				new CommonRules.MaxLengthRuleArgs("MarcaModelo", 50));

			// Limits are checked against the trimmed text the setters store. An eight-character
			// Placa breaks this rule, while " ABC1234 " passes because it is seven characters
			// after Trim.
			ValidationRules.AddRule(CommonRules.StringMaxLength,
				new CommonRules.MaxLengthRuleArgs("Placa", 7));

			ValidationRules.AddRule(StringRequiredLaudoSerpro,
                "Cor");

			ValidationRules.AddRule(CommonRules.StringMaxLength,
				new CommonRules.MaxLengthRuleArgs("Cor", 50));

			ValidationRules.AddRule(StringRequiredLaudoSerpro,
                "Combustivel");

			ValidationRules.AddRule(CommonRules.StringMaxLength,
				new CommonRules.MaxLengthRuleArgs("Combustivel", 50));

			ValidationRules.AddRule(StringRequiredLaudoSerpro,
                "Chassi");
				
			ValidationRules.AddRule(CommonRules.StringMaxLength,
				new CommonRules.MaxLengthRuleArgs("Chassi", 40));

			// Only TipoMontagem has a conditional length limit: it is enforced for LaudoSerpro
			// records with ConsultouBin set and skipped otherwise.
			ValidationRules.AddRule(StringMaxLengthLaudoSerpro,
				new CommonRules.MaxLengthRuleArgs("TipoMontagem", 50));

			ValidationRules.AddRule(CommonRules.StringMaxLength,
				new CommonRules.MaxLengthRuleArgs("NumeroEixosAuxiliar", 20));

			ValidationRules.AddRule(CommonRules.StringMaxLength,
				new CommonRules.MaxLengthRuleArgs("NumeroEixosTraseiro", 20));

			ValidationRules.AddRule(StringRequiredLaudoSerpro,
                "Carrocaria");

			ValidationRules.AddRule(CommonRules.StringMaxLength,
				new CommonRules.MaxLengthRuleArgs("Carrocaria", 50));

			ValidationRules.AddRule(CommonRules.StringMaxLength,
				new CommonRules.MaxLengthRuleArgs("Uf", 2));
        }
        #endregion

        #region Métodos de Fábrica

        /// <summary>
        /// Protected so callers go through the factories; GetChild calls it directly to build an
        /// object from a parent's reader.
        /// </summary>
        protected CaracteristicaSerpro()
        {
            /* Force use of Factory Methods */
        }
        
        /// <summary>
        /// Factory Method - Cria uma nova instância do tipo "CaracteristicaSerpro"
        /// </summary>
        /// <returns>Uma nova instância do tipo "CaracteristicaSerpro"</returns>
        public static CaracteristicaSerpro NewCaracteristica(SIV.Library.Servicos.TipoServicoEnum tipoServico)
        {
            // DataPortal.Create routes to DataPortal_Create(CreateCriteria); the service type
            // given here is the only way a new object gets its TipoServico.
            return Csla.DataPortal.Create<CaracteristicaSerpro>(new CreateCriteria(tipoServico));
        }
        
        /// <summary>
        /// Factory Method - Recupera a instância do tipo "CaracteristicaSerpro" com o id especificado
        /// </summary>
        /// <param name="id">O identificador da instância recuperada</param>
        /// <returns>A instância do tipo "CaracteristicaSerpro"</returns>
        public static CaracteristicaSerpro GetCaracteristica(Guid id)
        {
            // Routes to DataPortal_Fetch. If ReadData returns false, the object comes back holding
            // its default field values rather than raising an exception.
            return Csla.DataPortal.Fetch<CaracteristicaSerpro>(new Criteria(id));
        }

        /// <summary>
        /// Factory Method - Remove a instância do tipo "CaracteristicaSerpro" com o id especificado
        /// </summary>
        /// <param name="id">O identificador da instância a ser removida</param>
        public static void DeleteCaracteristica(Guid id)
        {
            // Static delete by key through DataPortal_Delete; no object has to be loaded first.
            Csla.DataPortal.Delete(new Criteria(id));
        }

        #endregion
    
        #region Implementação do Data Portal

        /// <summary>
        /// RunLocal keeps creation on the client because it needs no database. It records the
        /// service type and evaluates the rules so the new object's broken rules are known at once;
        /// a new LaudoRQA record starts with "Chassi requerido" and "O tipo do veiculo deve ser
        /// informado." broken.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            _tipoServico = criteria.TipoServico;
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Opens its own connection and turns any failure to open it into
        /// DatabaseConnectionException before handing the open connection to ExecuteFetch; the
        /// using block closes it afterwards.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(OtmSqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_CaracteristicasSerpro_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                // SafeDataReader wraps the raw reader so its typed getters return default values
                // for database nulls instead of throwing.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // ReadData decides whether a row is available. When it returns false,
                    // FetchObject is skipped and the rules are still evaluated, so the
                    // default-filled object reports its broken rules.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Copies one reader row into the fields without going through the setters, so no lookups,
        /// dirty marking or change notices happen; GetChild reuses it for rows read by a parent.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _servicoId = dr.GetInt32("ServicoId");
                _consultouBin = dr.GetBoolean("ConsultouBin");
				// The service type is stored as text and mapped back to the enum; after this the
				// LaudoSerpro and LaudoRQA rules apply.
				_tipoServico = Library.Listas.TipoServico.TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));
                _renavam = dr.GetString("Renavam");
                _especieVeiculoId = dr.GetGuid("EspecieVeiculoId");
                _especieVeiculo = dr.GetString("EspecieVeiculo");
                _tipoVeiculoId = dr.GetGuid("TipoVeiculoId");
                _tipoVeiculo = dr.GetString("TipoVeiculo");
                _marcaModeloId = dr.GetGuid("MarcaModeloId");
                _marcaModelo = dr.GetString("MarcaModelo");
                _placa = dr.GetString("Placa");
                _potencia = dr.GetInt32("Potencia");
                _cilindradas = dr.GetInt32("Cilindradas");
                _corId = dr.GetGuid("CorId");
                _cor = dr.GetString("Cor");
                _combustivelId = dr.GetGuid("CombustivelId");
                _combustivel = dr.GetString("Combustivel");
                _capacidadePassageiros = dr.GetInt32("CapacidadePassageiros");
                _capacidadeCarga = dr.GetDouble("CapacidadeCarga");
                _tara = dr.GetDouble("Tara");
                _pbt = dr.GetDouble("Pbt");
                _cmt = dr.GetDouble("Cmt");
                _anoFabricacao = dr.GetInt32("AnoFabricacao");
                _anoModelo = dr.GetInt32("AnoModelo");
                _chassi = dr.GetString("Chassi");
                _chassiTipoRemarcacao = dr.GetInt32("ChassiTipoRemarcacao");
                _tipoMontagem = dr.GetString("TipoMontagem");
                _numeroEixos = dr.GetInt32("NumeroEixos");
                _numeroEixosAuxiliar = dr.GetString("NumeroEixosAuxiliar");
                _numeroEixosTraseiro = dr.GetString("NumeroEixosTraseiro");
                _carrocaria = dr.GetString("Carrocaria");
                _carrocariaId = dr.GetGuid("CarrocariaId");
                _municipio = dr.GetString("Municipio");
                _municipioId = dr.GetGuid("MunicipioId");
                _uf = dr.GetString("Uf");
				_notaFiscalVeiculoNumero = dr.GetInt32("NotaFiscalVeiculoNumero");
                // Read through the indexer and cast directly, unlike the typed getters above.
                _registroVersao = (Byte[])dr["RegistroVersao"];
            }

            catch (Exception ex)
            {
                // Any read or cast failure, such as a missing column, is wrapped in
                // DataReaderException, so CheckRules below runs only after the whole row has
                // loaded.
                throw new DataReaderException(ex);
            }
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        
        /// <summary>
        /// Opens its own connection, runs the add procedure through ExecuteInsert, then calls
        /// UpdateChildren on the same connection.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }

                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(OtmSqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_CaracteristicasSerpro_Add";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // CheckDataBaseRules throws in both of its branches, so a SQL error never
                    // reaches the row-version read below; that line runs only after a successful
                    // insert.
                    CheckDataBaseRules(ex);
                }
                // The procedure returns the new row version through the output parameter added in
                // AddInsertParameters; keeping it lets a later update send the current version.
                _registroVersao = (Byte[]) cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddInsertParameters(OtmSqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@ConsultouBin", _consultouBin);
            cm.Parameters.AddWithValue("@Renavam", _renavam);
            cm.Parameters.AddWithValue("@EspecieVeiculoId", _especieVeiculoId);
            cm.Parameters.AddWithValue("@EspecieVeiculo", _especieVeiculo);
            cm.Parameters.AddWithValue("@TipoVeiculoId", _tipoVeiculoId);
            cm.Parameters.AddWithValue("@TipoVeiculo", _tipoVeiculo);
            cm.Parameters.AddWithValue("@MarcaModeloId", _marcaModeloId);
            cm.Parameters.AddWithValue("@MarcaModelo", _marcaModelo);
            cm.Parameters.AddWithValue("@Placa", _placa);
            cm.Parameters.AddWithValue("@Potencia", _potencia);
            cm.Parameters.AddWithValue("@Cilindradas", _cilindradas);
            cm.Parameters.AddWithValue("@CorId", _corId);
            cm.Parameters.AddWithValue("@Cor", _cor);
            cm.Parameters.AddWithValue("@CombustivelId", _combustivelId);
            cm.Parameters.AddWithValue("@Combustivel", _combustivel);
            cm.Parameters.AddWithValue("@CapacidadePassageiros", _capacidadePassageiros);
            cm.Parameters.AddWithValue("@CapacidadeCarga", _capacidadeCarga);
            cm.Parameters.AddWithValue("@Tara", _tara);
            cm.Parameters.AddWithValue("@Pbt", _pbt);
            cm.Parameters.AddWithValue("@Cmt", _cmt);
            cm.Parameters.AddWithValue("@AnoFabricacao", _anoFabricacao);
            cm.Parameters.AddWithValue("@AnoModelo", _anoModelo);
            cm.Parameters.AddWithValue("@Chassi", _chassi);
            cm.Parameters.AddWithValue("@ChassiTipoRemarcacao", _chassiTipoRemarcacao);
            cm.Parameters.AddWithValue("@TipoMontagem", _tipoMontagem);
            cm.Parameters.AddWithValue("@NumeroEixos", _numeroEixos);
            cm.Parameters.AddWithValue("@NumeroEixosAuxiliar", _numeroEixosAuxiliar);
            cm.Parameters.AddWithValue("@NumeroEixosTraseiro", _numeroEixosTraseiro);
            cm.Parameters.AddWithValue("@Carrocaria", _carrocaria);
            cm.Parameters.AddWithValue("@CarrocariaId", _carrocariaId);
            cm.Parameters.AddWithValue("@Municipio", _municipio);
            cm.Parameters.AddWithValue("@MunicipioId", _municipioId);
            cm.Parameters.AddWithValue("@Uf", _uf);
            cm.Parameters.AddWithValue("@NotaFiscalVeiculoNumero", _notaFiscalVeiculoNumero);
            // Timestamp is SQL Server's eight-byte rowversion type; it is marked Output so the
            // procedure can hand back the version it wrote.
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }

        protected override void DataPortal_Update()
        {
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                // Only a dirty object sends the update command; otherwise the row and
                // _registroVersao are left as they are, and UpdateChildren still runs.
                if (IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Mirrors ExecuteInsert with the update procedure. SQL errors go to CheckDataBaseRules,
        /// which always throws, and on success the new row version replaces the old one.
        /// </summary>
        private void ExecuteUpdate(OtmSqlConnection cn)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_CaracteristicasSerpro_Update";

                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
                _registroVersao = (Byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddUpdateParameters(OtmSqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@ConsultouBin", _consultouBin);
            cm.Parameters.AddWithValue("@Renavam", _renavam);
            cm.Parameters.AddWithValue("@EspecieVeiculoId", _especieVeiculoId);
            cm.Parameters.AddWithValue("@EspecieVeiculo", _especieVeiculo);
            cm.Parameters.AddWithValue("@TipoVeiculoId", _tipoVeiculoId);
            cm.Parameters.AddWithValue("@TipoVeiculo", _tipoVeiculo);
            cm.Parameters.AddWithValue("@MarcaModeloId", _marcaModeloId);
            cm.Parameters.AddWithValue("@MarcaModelo", _marcaModelo);
            cm.Parameters.AddWithValue("@Placa", _placa);
            cm.Parameters.AddWithValue("@Potencia", _potencia);
            cm.Parameters.AddWithValue("@Cilindradas", _cilindradas);
            cm.Parameters.AddWithValue("@CorId", _corId);
            cm.Parameters.AddWithValue("@Cor", _cor);
            cm.Parameters.AddWithValue("@CombustivelId", _combustivelId);
            cm.Parameters.AddWithValue("@Combustivel", _combustivel);
            cm.Parameters.AddWithValue("@CapacidadePassageiros", _capacidadePassageiros);
            cm.Parameters.AddWithValue("@CapacidadeCarga", _capacidadeCarga);
            cm.Parameters.AddWithValue("@Tara", _tara);
            cm.Parameters.AddWithValue("@Pbt", _pbt);
            cm.Parameters.AddWithValue("@Cmt", _cmt);
            cm.Parameters.AddWithValue("@AnoFabricacao", _anoFabricacao);
            cm.Parameters.AddWithValue("@AnoModelo", _anoModelo);
            cm.Parameters.AddWithValue("@Chassi", _chassi);
            cm.Parameters.AddWithValue("@ChassiTipoRemarcacao", _chassiTipoRemarcacao);
            cm.Parameters.AddWithValue("@TipoMontagem", _tipoMontagem);
            cm.Parameters.AddWithValue("@NumeroEixos", _numeroEixos);
            cm.Parameters.AddWithValue("@NumeroEixosAuxiliar", _numeroEixosAuxiliar);
            cm.Parameters.AddWithValue("@NumeroEixosTraseiro", _numeroEixosTraseiro);
            cm.Parameters.AddWithValue("@Carrocaria", _carrocaria);
            cm.Parameters.AddWithValue("@CarrocariaId", _carrocariaId);
            cm.Parameters.AddWithValue("@Municipio", _municipio);
            cm.Parameters.AddWithValue("@MunicipioId", _municipioId);
            cm.Parameters.AddWithValue("@Uf", _uf);
            cm.Parameters.AddWithValue("@NotaFiscalVeiculoNumero", _notaFiscalVeiculoNumero);
            // Sends the version this object last read or wrote; @NewRegistroVersao below receives
            // the version the update produces.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }
        
        private void UpdateChildren(OtmSqlConnection cn)
        {
        }

        /// <summary>
        /// Deleting a loaded object reuses the key-based delete with the object's own _id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }
        
        /// <summary>
        /// Uses the same connection handling as fetch and insert; DeleteCaracteristica and
        /// DataPortal_DeleteSelf both reach it.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Shared by DataPortal_Delete and DeleteChild; a SQL error goes through CheckDataBaseRules
        /// like insert and update.
        /// </summary>
        private void ExecuteDelete(OtmSqlConnection cn, Criteria criteria)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_CaracteristicasSerpro_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }
        
        /// <summary>
        /// Builds an instance from a parent's reader row without a data portal call; the row must
        /// carry every column FetchObject reads.
        /// </summary>
        internal static CaracteristicaSerpro GetChild(SafeDataReader dr)
        {
            CaracteristicaSerpro child = new CaracteristicaSerpro();
            child.FetchObject(dr);
            // MarkOld flags the object as existing and clean, so a later save updates the row
            // rather than inserting it.
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// Runs on a parent's connection. Only objects that are dirty and already stored are
        /// deleted, so a clean or new one returns without touching the database.
        /// </summary>
        internal void DeleteChild(OtmSqlConnection cn)
        {
            if (!IsDirty) return;
            if (IsNew) return;
            ExecuteDelete(cn, new Criteria(_id));
            // MarkNew makes the object count as unsaved again, so saving it afterwards would
            // insert a new row instead of updating the deleted one.
            MarkNew();
        }

        /// <summary>
        /// Save returns the object produced by the data portal; callers must keep the returned
        /// instance, as TrySave and the copy helpers below do.
        /// </summary>
        public override CaracteristicaSerpro Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Lança exceção amigável de regra do banco de dados
        /// </summary>
        private void CheckDataBaseRules(System.Data.SqlClient.SqlException ex)
        {
            // SQL Server gives error number 50000 to a RAISERROR raised with a message string, so
            // such messages from the procedures surface as DatabaseValidationException with that
            // text; any other SQL error is rethrown.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;
        }

        #endregion
        #region Métodos TRY Específico
        /// <summary>
        /// Método para tentar recuperar a instância do tipo "CaracteristicaSerpro" com o id especificado
        /// </summary>
        /// <param name="id">O identificador da instância a ser recuperada</param>
        /// <param name="businessObject">A instância do tipo "CaracteristicaSerpro"</param>
        public static Mensagem TryGet(Guid id, out CaracteristicaSerpro businessObject, bool verificarHasData)
        {
            // Errors become a Mensagem through ExceptionHandlerBlock, and businessObject stays
            // null in that case; the default Mensagem is what the success path returns.
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = CaracteristicaSerpro.GetCaracteristica(id);
            }
            catch (System.Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref msg);
                return msg;
            }
            // With verificarHasData set, an object without data is still handed back through
            // businessObject, but the message carries the not-found text with the type name.
            if (verificarHasData && !businessObject.HasData)
            {
                msg = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return msg;
            }
            return msg;
        }
        #endregion
        #region Métodos TRY Genérico
        public static Mensagem TryGet(Guid id, out CaracteristicaSerpro businessObject)
        {
            // This overload always checks HasData.
            return TryGet(id, out businessObject, true);
        }
        /// <summary>
        /// If creation fails, CatchNewBlock fills the message and businessObject stays null.
        /// </summary>
        public static Mensagem TryNew(SIV.Library.Servicos.TipoServicoEnum tipoServico, out CaracteristicaSerpro businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = CaracteristicaSerpro.NewCaracteristica(tipoServico);
            }
            catch (System.Exception e)
            {
                ExceptionHandlerBlock.CatchNewBlock(e, ref msg);
            }
            return msg;
        }
        /// <summary>
        /// Delete errors, including DatabaseValidationException from CheckDataBaseRules, are folded
        /// into the returned message.
        /// </summary>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem msg = new Mensagem();
            try
            {
                CaracteristicaSerpro.DeleteCaracteristica(id);
            }
            catch (System.Exception e)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(e, ref msg);
            }
            return msg;
        }
        public static Mensagem TrySave(ref CaracteristicaSerpro businessObject)
        {
            Mensagem msg = new Mensagem();
            if (businessObject == null)
            {
                // The exception is thrown and caught only to get a stack trace for the message; no
                // exception leaves the method.
                try
                {
                    throw new ArgumentNullException("businessObject");
                }
                catch (System.Exception e)
                {
                    msg = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, e.StackTrace));
                    return msg;
                }
            }
            // Invalid objects are not sent to the database: the message lists the broken rules,
            // and the ref argument is left unchanged.
            if (!businessObject.IsValid)
            {
                msg = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                return msg;
            }
            try
            {
                // ApplyEdit commits any open edit level before saving. On success the ref
                // parameter is replaced with the saved instance; on failure it keeps the original.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (System.Exception e)
            {
                ExceptionHandlerBlock.CatchSaveBlock(e, ref msg);
            }
            return msg;
        }
        #endregion

        #region Métodos PUBLIC Específicos

        /// <summary>
        /// Copies the other record through the public setters, so every differing value raises its
        /// change notice and rules, and the object becomes dirty. Municipio, MunicipioId, ServicoId
        /// and TipoServico are not copied.
        /// </summary>
        public void AplicarDadosOriginal(CaracteristicaSerpro original)
        {
            AnoFabricacao = original.AnoFabricacao;
            AnoModelo = original.AnoModelo;
            CapacidadeCarga = original.CapacidadeCarga;
            CapacidadePassageiros = original.CapacidadePassageiros;
            Chassi = original.Chassi;
            ChassiTipoRemarcacao = original.ChassiTipoRemarcacao;
            Cilindradas = original.Cilindradas;
            Cmt = original.Cmt;
            NumeroEixos = original.NumeroEixos;
            NumeroEixosAuxiliar = original.NumeroEixosAuxiliar;
            NumeroEixosTraseiro = original.NumeroEixosTraseiro;
            Pbt = original.Pbt;
            Tara = original.Tara;
            Placa = original.Placa;
            Potencia = original.Potencia;
            Renavam = original.Renavam;
            TipoMontagem = original.TipoMontagem;
            Uf = original.Uf;
            NotaFiscalVeiculoNumero = original.NotaFiscalVeiculoNumero;
            // Each Id is set before its description: the Id setter looks the description up, then
            // the next line overwrites it with the original's text, so the copied description
            // wins.
            CarrocariaId = original.CarrocariaId;
            Carrocaria = original.Carrocaria;
            CombustivelId = original.CombustivelId;
            Combustivel = original.Combustivel;
            CorId = original.CorId;
            Cor = original.Cor;
            EspecieVeiculoId = original.EspecieVeiculoId;
            EspecieVeiculo = original.EspecieVeiculo;
            MarcaModeloId = original.MarcaModeloId;
            MarcaModelo = original.MarcaModelo;
            TipoVeiculoId = original.TipoVeiculoId;
            TipoVeiculo = original.TipoVeiculo;

            // Set last so the full rule pass in ConsultouBin's setter sees all copied values; if
            // the flag was already true, nothing re-runs here.
            ConsultouBin = true;
            // Commits the current edit level, keeping the copied values as part of the object's
            // state.
            ApplyEdit();
        }

        /// <summary>
        /// Loads the service, creates and saves a new characteristic copied from the current one,
        /// then points the service at the new record and saves it as Ativa. The new characteristic
        /// is stored first, so if the service save throws, the new row exists while the stored
        /// service still refers to the old one.
        /// </summary>
        public static CaracteristicaSerpro GerarCaracteristicaParaAlteracao(int servicoId)
        {
            SIV.Library.Servicos.Servico servico = SIV.Library.Servicos.Servico.GetServico(servicoId);
            // The current characteristic is recorded as the substituted one first, and the same Id
            // is then used to fetch the data to copy.
            servico.CaracteristicaSubstituidaSerproId = servico.CaracteristicaAtualSerproId;

            CaracteristicaSerpro caracteristicaAtual = CaracteristicaSerpro.GetCaracteristica(servico.CaracteristicaSubstituidaSerproId);
            CaracteristicaSerpro caracteristicaNova = CaracteristicaSerpro.NewCaracteristica(servico.TipoServico);

            // DataMapper copies every same-named public property. The ignore list keeps the new
            // object's own key, row version and service type, and the ReadOnly and Enabled flags,
            // out of the copy. ServicoId, ConsultouBin and the string wrappers are copied with the
            // rest.
            Csla.Data.DataMapper.Map(caracteristicaAtual, caracteristicaNova, new String[] { "Id", "RegistroVersao", "IsEmpty", "ReadOnly", "Enabled", "TipoServico", "RegistroId" });
            caracteristicaNova.ApplyEdit();
            // Save inserts the new record and returns the saved instance, whose Id is then given
            // to the service.
            caracteristicaNova = caracteristicaNova.Save();
            
            servico.CaracteristicaAtualSerproId = caracteristicaNova.Id;
            servico.Status = SIV.Library.Servicos.StatusServico.Ativa;
            servico.ApplyEdit();
            servico = servico.Save();

            return caracteristicaNova;
        }

        /// <summary>
        /// Returns an unsaved new record with the same service type and an overwriting copy of the
        /// vehicle data; ServicoId, ConsultouBin, Municipio, MunicipioId and
        /// NotaFiscalVeiculoNumero keep their defaults.
        /// </summary>
        public static CaracteristicaSerpro CriarCaracteristicaAPartirDe(CaracteristicaSerpro caracteristica)
        {
            CaracteristicaSerpro caracteristicaNova = CaracteristicaSerpro.NewCaracteristica(caracteristica.TipoServico);

            CopiarPropriedades(caracteristica, ref caracteristicaNova, false);            

            return caracteristicaNova;
        }

        /// <summary>
        /// Copies into an existing record. With manterValorCamposAlteraveis set, the capacity,
        /// power and weight figures already on the target are kept, and only the zero ones are
        /// filled.
        /// </summary>
        public static void CopiarCaracteristicasAPartirDe(CaracteristicaSerpro caracteristica, CaracteristicaSerpro caracteristicaNova, bool manterValorCamposAlteraveis)
        {
            CopiarPropriedades(caracteristica, ref caracteristicaNova, manterValorCamposAlteraveis);
        }

        /// <summary>
        /// The ref parameter is not reassigned, so callers see the changes through the object they
        /// passed; all copies go through the setters and the Id lookups.
        /// </summary>
        private static void CopiarPropriedades(CaracteristicaSerpro caracteristica, ref CaracteristicaSerpro caracteristicaNova, bool manterValorCamposAlteraveis)
        {
            caracteristicaNova.AnoFabricacao = caracteristica.AnoFabricacao;
            caracteristicaNova.AnoModelo = caracteristica.AnoModelo;
            caracteristicaNova.Chassi = caracteristica.Chassi;
            caracteristicaNova.ChassiTipoRemarcacao = caracteristica.ChassiTipoRemarcacao;
            caracteristicaNova.NumeroEixos = caracteristica.NumeroEixos;
            caracteristicaNova.NumeroEixosAuxiliar = caracteristica.NumeroEixosAuxiliar;
            caracteristicaNova.NumeroEixosTraseiro = caracteristica.NumeroEixosTraseiro;
            caracteristicaNova.Placa = caracteristica.Placa;
            caracteristicaNova.Renavam = caracteristica.Renavam;
            caracteristicaNova.TipoMontagem = caracteristica.TipoMontagem;
            caracteristicaNova.Uf = caracteristica.Uf;
            caracteristicaNova.CombustivelId = caracteristica.CombustivelId;
            caracteristicaNova.Combustivel = caracteristica.Combustivel;
            caracteristicaNova.CorId = caracteristica.CorId;
            caracteristicaNova.Cor = caracteristica.Cor;
            caracteristicaNova.EspecieVeiculoId = caracteristica.EspecieVeiculoId;
            caracteristicaNova.EspecieVeiculo = caracteristica.EspecieVeiculo;
            caracteristicaNova.MarcaModeloId = caracteristica.MarcaModeloId;
            caracteristicaNova.MarcaModelo = caracteristica.MarcaModelo;
            caracteristicaNova.TipoVeiculoId = caracteristica.TipoVeiculoId;
            caracteristicaNova.TipoVeiculo = caracteristica.TipoVeiculo;
            caracteristicaNova.TipoMontagem = caracteristica.TipoMontagem;
            caracteristicaNova.CarrocariaId = caracteristica.CarrocariaId;
            caracteristicaNova.Carrocaria = caracteristica.Carrocaria;

            // If the target's Tara is 1.5 and the source's is 2.0, the target keeps 1.5, while a
            // target Tara of 0 takes 2.0; the other fields here follow the same rule. Only an
            // exact zero counts as empty, unlike the <= 0 tests in
            // CopiarCaracteristicasAPartirDeSemSobrescrever.
            if (manterValorCamposAlteraveis)
            {
                if (caracteristicaNova.CapacidadeCarga == 0)
                    caracteristicaNova.CapacidadeCarga = caracteristica.CapacidadeCarga;

                if (caracteristicaNova.CapacidadePassageiros == 0)
                    caracteristicaNova.CapacidadePassageiros = caracteristica.CapacidadePassageiros;

                if (caracteristicaNova.Cilindradas == 0)
                    caracteristicaNova.Cilindradas = caracteristica.Cilindradas;

                if (caracteristicaNova.Cmt == 0)
                    caracteristicaNova.Cmt = caracteristica.Cmt;

                if (caracteristicaNova.Pbt == 0)
                    caracteristicaNova.Pbt = caracteristica.Pbt;

                if (caracteristicaNova.Potencia == 0)
                    caracteristicaNova.Potencia = caracteristica.Potencia;

                if (caracteristicaNova.Tara == 0)
                    caracteristicaNova.Tara = caracteristica.Tara;
            }
            else 
            {
                // Without the flag, the target's figures are overwritten even when the source
                // holds 0.
                caracteristicaNova.CapacidadeCarga = caracteristica.CapacidadeCarga;
                caracteristicaNova.CapacidadePassageiros = caracteristica.CapacidadePassageiros;
                caracteristicaNova.Cilindradas = caracteristica.Cilindradas;
                caracteristicaNova.Cmt = caracteristica.Cmt;
                caracteristicaNova.Pbt = caracteristica.Pbt;
                caracteristicaNova.Potencia = caracteristica.Potencia;
                caracteristicaNova.Tara = caracteristica.Tara;
            }
        }

        /// <summary>
        /// Saves the service as Concluída before deleting the characteristic, so a failed delete
        /// leaves the service already concluded. The instance returned by Save is kept only in the
        /// local variable, and the caller's reference still points at the object before saving.
        /// </summary>
        public static void CancelarCaracteristicaCorrecao(SIV.Library.Servicos.Servico servico, Guid caracteristicaId)
        {
            servico.Status = SIV.Library.Servicos.StatusServico.Concluída;
            servico.ApplyEdit();
            servico = servico.Save();

            DeleteCaracteristica(caracteristicaId);
        }

        /// <summary>
        /// Fills only the target fields that are still empty: numbers at or below zero, Guid.Empty
        /// Ids and strings that are empty after trimming. Unlike CopiarPropriedades it also covers
        /// Municipio and NotaFiscalVeiculoNumero, and it never copies ServicoId, ConsultouBin or
        /// TipoServico.
        /// </summary>
        public static void CopiarCaracteristicasAPartirDeSemSobrescrever(CaracteristicaSerpro caracteristica, CaracteristicaSerpro caracteristicaNova)
        {
            if (caracteristicaNova.AnoFabricacao <= 0)
                caracteristicaNova.AnoFabricacao = caracteristica.AnoFabricacao;
            if (caracteristicaNova.AnoModelo <= 0)
                caracteristicaNova.AnoModelo = caracteristica.AnoModelo;
            if (String.IsNullOrEmpty(caracteristicaNova.Renavam.Trim()))
                caracteristicaNova.Renavam = caracteristica.Renavam;
            // An Id and its description are copied together, the description second, so the
            // source's text replaces whatever the Id setter looked up; the target's own
            // description is not checked.
            if (caracteristicaNova.EspecieVeiculoId == Guid.Empty)
            {
                caracteristicaNova.EspecieVeiculoId = caracteristica.EspecieVeiculoId;
                caracteristicaNova.EspecieVeiculo = caracteristica.EspecieVeiculo;
            }
            if (caracteristicaNova.TipoVeiculoId == Guid.Empty)
            {
                caracteristicaNova.TipoVeiculoId = caracteristica.TipoVeiculoId;
                caracteristicaNova.TipoVeiculo = caracteristica.TipoVeiculo;
            }
            if (caracteristicaNova.MarcaModeloId == Guid.Empty)
            {
                caracteristicaNova.MarcaModeloId = caracteristica.MarcaModeloId;
                caracteristicaNova.MarcaModelo = caracteristica.MarcaModelo;
            }
            if (String.IsNullOrEmpty(caracteristicaNova.Placa.Trim()))
                caracteristicaNova.Placa = caracteristica.Placa;
            if (caracteristicaNova.Potencia <= 0)
                caracteristicaNova.Potencia = caracteristica.Potencia;
            if (caracteristicaNova.Cilindradas <= 0)
                caracteristicaNova.Cilindradas = caracteristica.Cilindradas;
            if (caracteristicaNova.CorId == Guid.Empty)
            {
                caracteristicaNova.CorId = caracteristica.CorId;
                caracteristicaNova.Cor = caracteristica.Cor;
            }
            if (caracteristicaNova.CombustivelId == Guid.Empty)
            {
                caracteristicaNova.CombustivelId = caracteristica.CombustivelId;
                caracteristicaNova.Combustivel = caracteristica.Combustivel;
            }
            if (caracteristicaNova.CapacidadePassageiros <= 0)
                caracteristicaNova.CapacidadePassageiros = caracteristica.CapacidadePassageiros;
            if (caracteristicaNova.CapacidadeCarga <= 0)
                caracteristicaNova.CapacidadeCarga = caracteristica.CapacidadeCarga;
            if (caracteristicaNova.Tara <= 0)
                caracteristicaNova.Tara = caracteristica.Tara;
            if (caracteristicaNova.Pbt <= 0)
                caracteristicaNova.Pbt = caracteristica.Pbt;
            if (caracteristicaNova.Cmt <= 0)
                caracteristicaNova.Cmt = caracteristica.Cmt;
            if (String.IsNullOrEmpty(caracteristicaNova.Chassi.Trim()))
                caracteristicaNova.Chassi = caracteristica.Chassi;
            if (caracteristicaNova.ChassiTipoRemarcacao <= 0)
                caracteristicaNova.ChassiTipoRemarcacao = caracteristica.ChassiTipoRemarcacao;
            if (String.IsNullOrEmpty(caracteristicaNova.TipoMontagem.Trim()))
                caracteristicaNova.TipoMontagem = caracteristica.TipoMontagem;
            if (caracteristicaNova.NumeroEixos <= 0)
                caracteristicaNova.NumeroEixos = caracteristica.NumeroEixos;
            if (String.IsNullOrEmpty(caracteristicaNova.NumeroEixosAuxiliar.Trim()))
                caracteristicaNova.NumeroEixosAuxiliar = caracteristica.NumeroEixosAuxiliar;
            if (String.IsNullOrEmpty(caracteristicaNova.NumeroEixosTraseiro.Trim()))
                caracteristicaNova.NumeroEixosTraseiro = caracteristica.NumeroEixosTraseiro;
            if (caracteristicaNova.CarrocariaId == Guid.Empty)
            {
                caracteristicaNova.CarrocariaId = caracteristica.CarrocariaId;
                caracteristicaNova.Carrocaria = caracteristica.Carrocaria;
            }
            if (caracteristicaNova.MunicipioId == Guid.Empty)
            {
                caracteristicaNova.MunicipioId = caracteristica.MunicipioId;
                caracteristicaNova.Municipio = caracteristica.Municipio;
            }
            if (String.IsNullOrEmpty(caracteristicaNova.Uf.Trim()))
                caracteristicaNova.Uf = caracteristica.Uf;
            if (caracteristicaNova.NotaFiscalVeiculoNumero <= 0)
                caracteristicaNova.NotaFiscalVeiculoNumero = caracteristica.NotaFiscalVeiculoNumero;
        }

        /// <summary>
        /// Calcula e armazena a capacidade de carga do veiculo, levando em conta Tara, PBT e a quantidade de passageiros 
        /// </summary>
        public void CalcularCapacidadeCarga()
        {
            // A zero PBT or tara means the figures are incomplete, and a PBT below the tara would
            // give a negative weight, so in both cases the stored capacity is left unchanged.
            if (_pbt == 0 || _tara == 0)
                return;

            if (_pbt < _tara)
                return ;

            // This is an exact, case-sensitive match on the description text. With a PBT of 3.5, a
            // tara of 2.0 and 5 passengers, "CARGA" gives 1.5, and any other species gives 1.5 - 5
            // * 0.07 = 1.15.
            if (_especieVeiculo == "CARGA")
                CapacidadeCarga = Math.Round(_pbt - _tara, 2);
            else
                CapacidadeCarga = Math.Round(_pbt - _tara - (_capacidadePassageiros * 0.07),2);

            // Only the passenger deduction can push the result below zero. A PBT of 2.0, a tara of
            // 1.9 and 5 passengers give -0.25, which is first assigned through the setter and then
            // replaced by 0.
            if (CapacidadeCarga < 0)
                CapacidadeCarga = 0;
        }

        /// <summary>
        /// Se os campos estiverem vazios e esses campos possuirem ID, devem receber o valos Empty.
        /// Necessário para não atrapalhar na validação.
        /// </summary>
        public void VerificarCamposVazios()
        {
            // Only an empty description clears its Id. The Id setter's lookup then runs for
            // Guid.Empty and rewrites the description field from its result; Municipio and
            // MarcaModelo are not covered.
            if(String.IsNullOrEmpty(_carrocaria))
                CarrocariaId = Guid.Empty;
            if(String.IsNullOrEmpty(_especieVeiculo))
                EspecieVeiculoId = Guid.Empty;
            if(String.IsNullOrEmpty(_tipoVeiculo))
                TipoVeiculoId = Guid.Empty;
            if(String.IsNullOrEmpty(_cor))
                CorId = Guid.Empty;
            if(String.IsNullOrEmpty(_combustivel))
                CombustivelId = Guid.Empty;

            // Para evitar que o botão salvar seja ativado em function do PropertyChanged.
            AttributesHaveChanged();
        }

        /// <summary>
        /// Exact, case-sensitive match on the stored description; any other text, including "N/I",
        /// returns false.
        /// </summary>
        public Boolean IsVeiculoReboque()
        {
            if (_tipoVeiculo == "REBOQUE" || _tipoVeiculo == "SEMI-REBOQUE")
                return true;

            return false;
        }

        /// <summary>
        /// Static so it can check values before they are stored on a record; an empty Mensagem
        /// means the vehicle is accepted.
        /// </summary>
        public static Mensagem ValidarVeiculoANTT(Int32 anoFabricacao, String tipoVeiculo)
        {
            // If the current year is Y, a MICROONIBUS built in Y-16 fails and one built in Y-15
            // passes. A year of 0 also fails, and every other vehicle type passes.
            if (anoFabricacao < Otimiza.InternalDateTime.Now.Year - 15 && tipoVeiculo == "MICROONIBUS")
                return new Mensagem("9999 - Veículos do tipo micro-ônibus com mais de 15 (quinze) anos de fabricação não podem ser admitidos para este tipo de transporte, conforme Resolução ANTT Nº 5017/2016");

            return new Mensagem();
        }

        #endregion

        #region BusinessRules
        /// <summary>
        /// CSLA calls this once per type, so the shared rules from AddCommonRules can reach
        /// instance state only through the target argument.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Runs for each instance, so these rules can be instance methods that read the fields
        /// directly and ignore target.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            // Passing true links the two properties both ways, so a change to either re-runs the
            // rules registered for the other. NotaFiscalVeiculoNumeroStringRule is registered on
            // NotaFiscalVeiculoNumero, not on the string property.
            ValidationRules.AddDependantProperty("Placa", "NotaFiscalVeiculoNumeroString", true);

			#region Chassi

			ValidationRules.AddInstanceRule(ChassiRule, "Chassi");

			#endregion

			#region NotaFiscalVeiculoNumero

			ValidationRules.AddInstanceRule(NotaFiscalVeiculoNumeroStringRule, "NotaFiscalVeiculoNumero");

			#endregion

			#region TipoVeiculoId

			ValidationRules.AddInstanceRule(TipoVeiculoIdgRule, "TipoVeiculoId");

            #endregion

            // Registered under both names because either setter can change the shared _renavam
            // field. RenavamFormatado's setter raises its own name after Renavam's, so both rule
            // results refresh.
            ValidationRules.AddInstanceRule(RenavamRule, "RenavamFormatado");
            ValidationRules.AddInstanceRule(RenavamRule, "Renavam");
        }

        /// <summary>
        /// Checks the field rather than RuleArgs, so the same method serves both property names;
        /// "123456789012" fails and "00000012345" passes.
        /// </summary>
        private bool RenavamRule(object target, RuleArgs e)
        {
            if (_renavam.Length > 11)
            {
                e.Description = "O Renavam não pode ter mais que 11 caracteres";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies only to LaudoRQA records, where an empty TipoVeiculoId is rejected; other
        /// service types pass with no vehicle type. Changing only the TipoVeiculo text does not
        /// re-run this rule, because it is bound to the Id.
        /// </summary>
        private bool TipoVeiculoIdgRule(object target, RuleArgs e)
        {
            if (_tipoServico != SIV.Library.Servicos.TipoServicoEnum.LaudoRQA)
                return true;

            if (_tipoVeiculoId.Equals(Guid.Empty))
            {
                e.Description = "O tipo do veiculo deve ser informado.";
                return false;
            }
            return true;
        }

		/// <summary>
		/// Only negative numbers fail; 0, which the string wrapper shows as empty, passes.
		/// </summary>
		private bool NotaFiscalVeiculoNumeroStringRule(object target, RuleArgs e)
		{
            if (_notaFiscalVeiculoNumero < 0)
			{
				e.Description = "Nota Fiscal do Veículo inválida";
				return false;
			}
			return true;
		}

		private bool ChassiRule(object target, RuleArgs e)
        {
            // LaudoSerpro records skip this rule; for them Chassi is checked by
            // StringRequiredLaudoSerpro, and only once ConsultouBin is set.
            if (_tipoServico == SIV.Library.Servicos.TipoServicoEnum.LaudoSerpro)
                return true;

			if (String.IsNullOrEmpty(_chassi))
			{
				e.Description = "Chassi requerido";
				return false;
			}
            // Any character outside letters, digits, asterisk and space fails: "ABC 123*" passes
            // and "ABC-123" fails on the hyphen. Accented letters also fail because the character
            // class covers only ASCII letters.
            if (System.Text.RegularExpressions.Regex.IsMatch(_chassi, @"[^a-zA-Z0-9\* ]+")) 
            {
                e.Description = "Chassi inválido";
                return false;
            }
			return true;
		}
        #endregion

        #region Autorização
        public static bool CanGetObject()
        {
            // Checks the current CSLA principal against a fixed role name, so the role definitions
            // must use exactly these names.
            return (Csla.ApplicationContext.User.IsInRole("CaracteristicasGet"));
        }

        public static bool CanAddObject()
        {
            return (Csla.ApplicationContext.User.IsInRole("CaracteristicasAdd"));
        }
        public static bool CanUpdateObject()
        {
            return (Csla.ApplicationContext.User.IsInRole("CaracteristicasUpdate"));
        }
        public static bool CanDeleteObject()
        {
            return (Csla.ApplicationContext.User.IsInRole("CaracteristicasDelete"));
        }
        #endregion

        #region Assistentes de Acesso a Dados

        /// <summary>
        /// Serializable because it travels with the request across the data portal; it carries only
        /// the key for fetch and delete.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                this.Id = id;
            }
            
        }
        /// <summary>
        /// A private carrier for the service type that only DataPortal_Create reads.
        /// </summary>
        [Serializable()]
        private class CreateCriteria
        {
            public SIV.Library.Servicos.TipoServicoEnum TipoServico;

            public CreateCriteria(SIV.Library.Servicos.TipoServicoEnum tipoServico)
            {
                this.TipoServico = tipoServico;
            }
        }
        #endregion

    }
}
