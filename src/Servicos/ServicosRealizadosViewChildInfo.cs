using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

using Otimiza;

namespace SIV.Library.Servicos
{
    public class ServicosRealizadosViewChildInfo
    {
        #region Propriedades

        private int _id;
        /// <summary>
        /// Propriedade do id do tipo Csv.
        /// </summary>
        public int Id
        {
            get { return _id; }
        }

        private TipoServicoEnum _tipoServico;

        /// <summary>
        /// Propriedade não serializada do número do serviço.
        /// Usar ServicoNumeroString to relatórios.
        /// </summary>
        public int ServicoNumero
        {
            get { return _servicoNumero; }
        }
        private int _servicoNumero;

        /// <summary>
        /// Propriedade não serializada do número do serviço em formato String.
        /// Usar ServicoNumeroString to relatórios.
        /// </summary>
        public String ServicoNumeroString
        {
            get { return _servicoNumero.ToString().PadLeft(6, '0'); }
        }

        /// <summary>
        /// Propriedade não serializada da data de abertura do serviço em uma string no formato dd/MM/yyyy
        /// </summary>
        public String AberturaDataHoraString
        {
            get { return _aberturaDataHora.ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Propriedade não serializada da data de abertura do serviço.
        /// </summary>
        public SmartDate AberturaDataHora
        {
            get { return _aberturaDataHora; }
        }
        private SmartDate _aberturaDataHora = new SmartDate(false);

        /// <summary>
        /// String da portaria inmetro relativa as inspeções que compões o serviço.
        /// </summary>
        public String PortariaInmetro
        {
            get
            {
                switch (this._tipoServico)
                {
                    case TipoServicoEnum.NI:
                        return String.Empty;
                    case TipoServicoEnum.LaudoDravolin:
                        return this._portariaInmetro;
                    case TipoServicoEnum.LaudoGeral:
                        return this._subGrupoDescricao;
                    case TipoServicoEnum.LaudoSisLit:
                        return this._projetoSisLitDescricao;
                    case TipoServicoEnum.LaudoSerpro:
                        return this._portariaInmetro;
                    default:
                        return String.Empty;
                }
            }
        }

        private String _portariaInmetro = String.Empty;

        private String _subGrupoDescricao = String.Empty;

        private String _projetoSisLitDescricao = String.Empty;
        /// <summary>
        /// Propriedade da nota fiscal/serviço usado para as impressões dos relatórios.
        /// </summary>
        public int NotaFiscalServicoNumero
        {
            get { return _notaFiscalServicoNumero; }
        }
        private int _notaFiscalServicoNumero;

        /// <summary>
        /// Propriedade da nota fiscal/serviço em string com preenchimento de pontos "0" a esquerda.
        /// Usada para as impressões dos relatórios.
        /// </summary>
        public String NotaFiscalNumeroString
        {
            get { return _notaFiscalServicoNumero.ToString().PadLeft(6, '0'); }
        }

        /// <summary>
        /// Propriedade da marca e modelo do veiculo.
        /// </summary>
        public String MarcaModelo
        {
            get { return _marcaModelo; }
        }

        private String _marcaModelo = String.Empty;

        /// <summary>
        /// Propriedade da placa do veiculo desmascarado.
        /// </summary>
        public String Placa
        {
            get { return MaskedString.RemoveMask(_placa).ToUpper(); }
        }

        private String _placa = String.Empty;
        /// <summary>
        /// Propriedade do chassi do veículo.
        /// </summary>
        public String Chassi
        {
            get { return _chassi; }
        }
        private String _chassi = String.Empty;
        /// <summary>
        /// Propriedade do valor do serviço
        /// </summary>
        public decimal ValorServico
        {
            get { return _valorServico; }
        }
        private decimal _valorServico;
        /// <summary>
        /// Propriedade do valor da Nota,
        /// que eh o resultado do valor do serviço (+) valor dos acessorios e materiais (-) descontos (*) configuracao financeira
        /// </summary>
        public decimal ValorNF
        {
            get { return _valorNF; }
        }

        /// <summary>
        /// Retorna o valo da NF em string para ser concatenado
        /// </summary>
        public string ValorNFString
        {
            get { return _valorNF.ToString(); }
        }
        private decimal _valorNF;

        /// <summary>
        /// Propriedade do istatus do serviço
        /// </summary>
        public string ServicoStatus
        {
            get { return _servicoStatus.ToString(); }
        }
        private StatusServico _servicoStatus;

        /// <summary>
        /// Retorna o nome do tipo csv de acordo com o TipoServico configurado
        /// </summary>
        public String TipoCsvNomeGrupoSisLit
        {
            get
            {
                switch (this._tipoServico)
                {
                    case TipoServicoEnum.NI:
                        return String.Empty;
                    case TipoServicoEnum.LaudoDravolin:
                        return this._tipoCsvNome;
                    case TipoServicoEnum.LaudoGeral:
                        return this._grupo;
                    case TipoServicoEnum.LaudoSisLit:
                        return "SisLit";
                    case TipoServicoEnum.LaudoSerpro:
                        return _tipoCsvSerproNome;
                    case TipoServicoEnum.LaudoAuditoriaSerpro:
                        return String.Format("{0} (Auditoria)", this._tipoCsvSerproNome);
                    default:
                        return String.Empty;
                }
            }
        }

        private String _tipoCsvNome = String.Empty;

        private String _grupo = String.Empty;

        private String _sisLit = String.Empty;

        private String _tipoCsvSerproNome = String.Empty;
        #endregion

        #region Factory Methods

        public static ServicosRealizadosViewChildInfo GetServicosRealizadosViewChildInfo(SafeDataReader dr)
        {
            return new ServicosRealizadosViewChildInfo(dr);
        }

        private ServicosRealizadosViewChildInfo(SafeDataReader dr)
        {
            FecthObject(dr);
        }

        #endregion

        #region Data Access
        private void FecthObject(SafeDataReader dr)
        {
            // Preenche os campos do objeto com o que
            // estiver no data reader
            try
            {
                //Preenche o tipo de servico
                this._tipoServico = Listas.TipoServico.TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));

                //Preenche a data de abertura do serviço
                this._aberturaDataHora = dr.GetSmartDate("ServicoAberturaDataHora", this._aberturaDataHora.EmptyIsMin, DateTimeKind.Local);

                //Preenche o número do serviço
                this._servicoNumero = dr.GetInt32("ServicoNumero");

                //Preenche a portaria inmetro
                this._portariaInmetro = dr.GetString("PortariaInmetro");

                //Preenche o subgrupo do serviço
                this._subGrupoDescricao = dr.GetString("SubGrupoDescricao");

                //Preenche a marca e modelo
                this._marcaModelo = dr.GetString("MarcaModelo");
                //se estiver vazio tenta preencher com o marca modelo serpro
                if (String.IsNullOrEmpty(this._marcaModelo))
                {
                    this._marcaModelo = dr.GetString("MarcaModeloSerpro");
                }
                //Preenche o número da nota/serviço
                this._notaFiscalServicoNumero = dr.GetInt32("NotaFiscalServicoNumero");

                //Preenche a placa
                this._placa = dr.GetString("Placa");

                //Preenche o chassi
                this._chassi = dr.GetString("Chassi");

                //Preenche o id do tipo Csv
                this._id = dr.GetInt32("TipoCsvId");

                //Preenche o valor do serviço
                this._valorServico = dr.GetDecimal("ValorServico");

                //Preenche o valor total da NF
                this._valorNF = dr.GetDecimal("ValorTotal");

                //Preenche o status do serviço
                this._servicoStatus = (StatusServico)dr.GetByte("ServicoStatus");

                //Preenche o tipo de csv
                this._tipoCsvNome = dr.GetString("TipoCsvNome");

                //Preenche o tipo de csv do Serpro
                this._tipoCsvSerproNome = dr.GetString("TipoCsvSerproNome");

                //Preenche o projeto SisLit
                this._projetoSisLitDescricao = dr.GetString("ProjetoSisLitIdentificacao");

                //Grava o o nome do grupo SisLit
                this._grupo = dr.GetString("TipoLaudoNome");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }
        #endregion
    }
}
