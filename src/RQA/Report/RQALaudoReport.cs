/*
 * Holds the values printed on an RQA laudo: laudo and inspection data, owner, vehicle, company,
 * project and orgao details, plus checklist items. It turns them into a DataSet. A caller builds
 * it with the image lists, assigns the plain properties, then calls GetDataSetRepresentation or
 * SaveXmlSchema, which produce the data and its schema. The Formatado and Formtado properties
 * compute display text each time they are read: they pass the raw field through
 * Otimiza.MaskedString.RemoveMask and then RenderMask with a fixed pattern. The constructor
 * decides which image list fills the single Fotos row of the DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using SIV.Library.RQA.FotosInspecoes;
using SIV.Library.RQA.ProjetosImagens;
using Csla;
using SIV.Library.Fotos;

namespace SIV.Library.RQA.Report
{
    /// <summary>
    /// A mutable holder with no checks in any setter, so every derived property works on whatever
    /// was last assigned. String fields start as string.Empty, so getters and formatters only see
    /// null if a caller assigns it.
    /// </summary>
    public class RQALaudoReport
    {
        #region Campos privados

        /// <summary>
        /// Passed to the RQA image list's Fill when the Fotos table is built. Only the
        /// four-argument constructor sets it, so it stays empty when the single-argument
        /// constructor is used.
        /// </summary>
        private string _caminhoPastaFotosRQA = string.Empty;

        #region Laudo

        /// <summary>
        /// Raw laudo number; LaudoNumeroFormatado left-pads it to nine digits and joins it with the
        /// check digit.
        /// </summary>
        private string _laudoNumero = string.Empty;

        /// <summary>
        /// Check digit kept apart from the number; LaudoNumeroFormatado pads it to two characters.
        /// </summary>
        private string _laudoDigitoVerificador = string.Empty;
        
        /// <summary>
        /// Middle segment of LaudoUrlPdf, inserted between the server part and the file name.
        /// </summary>
        private string _laudoPdfCaminhoRelativo = string.Empty;

        private string _laudoPdfArquivoNome = string.Empty;

        /// <summary>
        /// First segment of LaudoUrlPdf, used as the subdomain label of the host, so it should hold
        /// a bare name without a scheme or slashes.
        /// </summary>
        private string _laudoServidorOrigem = string.Empty;

        private string _laudoNumeroServico = string.Empty;

        private string _laudoValorServico = string.Empty;

        private string _laudoNotaFiscalServico = string.Empty;

        /// <summary>
        /// Dates are DateTime values, so they can't be null; they read DateTime.MinValue until a
        /// caller assigns a real date, and anything consuming the report sees that value when they
        /// are unset.
        /// </summary>
        private DateTime _laudoDataCriacao = DateTime.MinValue;

        private DateTime _laudoDataConclusao = DateTime.MinValue; 

        private DateTime _inspecaoDataAbertura = DateTime.MinValue;

        private DateTime _inspecaoDataEmissao = DateTime.MinValue;

        private DateTime _inspecaoDataValidade = DateTime.MinValue;

        private string _insecaoNomeInspetor = string.Empty;

        private string _inspecaoCpfInspetor = string.Empty;

        private string _inspecaoNomeResponsavel = string.Empty;

        private string _inspecaoCpfResponsavel = string.Empty;

        private string _inspecaoObservacoes = string.Empty;

        private string _inspecaoNumeroSelo = string.Empty;

        /// <summary>
        /// Defaults to false, so a report built without setting it shows the inspection as not
        /// failed.
        /// </summary>
        private bool _inspecao_Reprovada;
        #endregion

        #region Proprietario        
        /// <summary>
        /// Owner values are stored as given; the CPF/CNPJ, CEP, telephone and mobile fields also
        /// feed the formatted properties further down.
        /// </summary>
        private string _proprietarioNomeRazaoSocial = string.Empty;

        private string _proprietarioCpfCnpj = string.Empty;

        private string _proprietarioInscricaoMunicipal = string.Empty;

        private string _proprietarioInscricaoEstadual = string.Empty;

        private string _proprietarioCep = string.Empty;

        private string _proprietarioMunicipio = string.Empty;

        private string _proprietarioUf = string.Empty;

        private string _proprietarioEndereco = string.Empty;

        private string _proprietarioBairro = string.Empty;

        private string _proprietarioNumero = string.Empty;

        private string _proprietarioComplemento = string.Empty;

        private string _proprietarioTelefone = string.Empty;

        /// <summary>
        /// The area code is held apart from the number; ProprietarioTelefoneFormatado strips it and
        /// places it in parentheses ahead of the masked number.
        /// </summary>
        private string _proprietarioTelefoneDDD = string.Empty;

        private string _proprietarioCelular = string.Empty;

        private string _proprietarioCelularDDD = string.Empty;

        private string _proprietarioEmail = string.Empty;
        #endregion

        #region Veiculo

        /// <summary>
        /// Vehicle values are kept as strings, numeric ones included such as years, capacity,
        /// weights and axle count, and are handed out unchanged; only the plate has a formatted
        /// variant.
        /// </summary>
        private string _veiculoRenavam = string.Empty;

        private string _veiculoPlaca = string.Empty;

        private string _veiculoChassi = string.Empty;

        private string _veiculoEspecie = string.Empty;

        private string _veiculoTipo = string.Empty;

        private string _veiculoCarrocaria = string.Empty;

        private string _veiculoCombustivel = string.Empty;

        private string _veiculoMarcaModelo = string.Empty;

        private string _veiculoAnoFabricacao = string.Empty;

        private string _veiculoAnoModelo = string.Empty;

        private string _veiculoCapacidadePassageiros = string.Empty;

        private string _veiculoPotencia = string.Empty;

        private string _veiculoCilindrada = string.Empty;

        private string _veiculoPbt = string.Empty;

        private string _veiculoCmt = string.Empty;

        private string _veiculoTara = string.Empty;

        private string _veiculoCor = string.Empty;

        private string _veiculoNumeroEixos = string.Empty;
        #endregion

        #region Empresa

        /// <summary>
        /// Company CNPJ in any punctuation; EmpresaCnpjFormtado strips it and reapplies the 14-slot
        /// mask.
        /// </summary>
        private string _empresaCnpj = string.Empty;

        private string _empresaNome = string.Empty;

        private string _empresaRazaoSocial = string.Empty;

        private string _empresaIdentificacaoRapida = string.Empty;

        private string _empresaCep = string.Empty;

        private string _empresaEndereco = string.Empty;

        private string _empresaBairro = string.Empty;

        private string _empresaComplemento = string.Empty;

        private string _empresaNumero = string.Empty;

        private string _empresaTelefone = string.Empty;

        private string _empresaTelefoneDDD = string.Empty;

        private string _empresaEmail = string.Empty;

        /// <summary>
        /// Logo bytes stay null until assigned; the setter stores the given array reference as is.
        /// </summary>
        private byte[] _empresaLogomarca;
        #endregion

        #region Projeto

        /// <summary>
        /// Project values set by the caller and returned unchanged; nothing in this class derives
        /// from them.
        /// </summary>
        private string _projetoNome = string.Empty;

        private string _projetoIdentificacaoRapida = string.Empty;

        private string _projetoTituloLaudo = string.Empty;

        /// <summary>
        /// Project logo bytes, null until assigned, stored by reference like the other logos.
        /// </summary>
        private byte[] _projetoLogomarca;
        #endregion

        #region Orgao

        /// <summary>
        /// Orgao values; only the telephone pair has a derived, formatted form.
        /// </summary>
        private string _orgaoNome = string.Empty;

        private string _orgaoNomeIdentificacaoRapida = string.Empty;

        private string _orgaoMunicipio = string.Empty;

        private string _orgaoUf = string.Empty;

        private string _orgaoTelefone = string.Empty;

        private string _orgaoTelefoneDDD = string.Empty;

        /// <summary>
        /// Orgao logo bytes, null until assigned.
        /// </summary>
        private byte[] _orgaoLogomarca;
        #endregion

        /// <summary>
        /// Null when the single-argument constructor is used; GetDataSetRepresentation checks it to
        /// decide which list fills the Fotos row.
        /// </summary>
        private RQAFotosInspecoesViewListInfo _listaImagensRQA;

        /// <summary>
        /// Set by both constructors and used by both branches of the Fotos fill, either as the list
        /// that fills the row or as an argument to the RQA list's Fill.
        /// </summary>
        private RQAProjetosImagensViewListInfo _listaImagensProjeto;

        /// <summary>
        /// Process photos, forwarded only to the RQA list's Fill; stays null under the
        /// single-argument constructor.
        /// </summary>
        private FotoViewListInfo _listaFotosProcesso;

        /// <summary>
        /// Starts as an empty list, so the ItensCheckList table is filled from an empty collection
        /// rather than null unless a caller replaces it.
        /// </summary>
        [XmlIgnore]
        private List<RQAItemCheckListLaudoReport> _itensCheckList = new List<RQAItemCheckListLaudoReport>();
        #endregion

        #region Construtores

        /// <summary>
        /// Full form: keeps all three image lists and the photo folder so the Fotos row can combine
        /// RQA photos, project images and process photos.
        /// </summary>
        public RQALaudoReport(RQAProjetosImagensViewListInfo listaImagensProjeto, RQAFotosInspecoesViewListInfo listaImagensRQA, FotoViewListInfo listaFotosProcesso, string caminhoPastaFotosRQA)
        {
            _listaImagensRQA = listaImagensRQA;
            _listaImagensProjeto = listaImagensProjeto;
            _listaFotosProcesso = listaFotosProcesso;
            _caminhoPastaFotosRQA = caminhoPastaFotosRQA;
        }

        /// <summary>
        /// Project-only form: the RQA list, process photos and folder path stay unset, which makes
        /// GetDataSetRepresentation fill the Fotos row from the project list alone.
        /// </summary>
        public RQALaudoReport(RQAProjetosImagensViewListInfo listaImagensProjeto)
        {
            _listaImagensProjeto = listaImagensProjeto;
        } 
        #endregion

        #region Propriedades publicas

        #region Laudo
        public string LaudoNumero
        {
            get { return _laudoNumero; }
            set { _laudoNumero = value; }
        }

        public string LaudoDigitoVerificador
        {
            get { return _laudoDigitoVerificador; }
            set { _laudoDigitoVerificador = value; }
        }

        /// <summary>
        /// PadLeft only ever adds characters: number "123" with digit "4" gives "000000123-04", and
        /// a number longer than nine characters is kept whole. A null number or digit assigned
        /// through the setters makes this getter throw.
        /// </summary>
        public string LaudoNumeroFormatado
        {
            get { return string.Format("{0}-{1}", _laudoNumero.PadLeft(9,'0'), _laudoDigitoVerificador.PadLeft(2, '0')); }
        }

        public string LaudoPdfCaminhoRelativo
        {
            get { return _laudoPdfCaminhoRelativo; }
            set { _laudoPdfCaminhoRelativo = value; }
        }

        public string LaudoPdfArquivoNome
        {
            get { return _laudoPdfArquivoNome; }
            set { _laudoPdfArquivoNome = value; }
        }

        public string LaudoServidorOrigem
        {
            get { return _laudoServidorOrigem; }
            set { _laudoServidorOrigem = value; }
        }

        /// <summary>
        /// Joins server name, relative path and file name into an https address, with the server
        /// name as the first host label and the other two as path segments. Nothing is escaped, and
        /// any empty part leaves an empty label or segment.
        /// </summary>
        public string LaudoUrlPdf
        {
            get
            {
                return string.Format(@"https://{0}.laudos.example/{1}/{2}"
                    , _laudoServidorOrigem
                    , _laudoPdfCaminhoRelativo
                    , _laudoPdfArquivoNome);
            }
        }

        public string LaudoNumeroServico
        {
            get { return _laudoNumeroServico; }
            set { _laudoNumeroServico = value; }
        }

        public string LaudoValorServico
        {
            get { return _laudoValorServico; }
            set { _laudoValorServico = value; }
        }

        public string LaudoNotaFiscalServico
        {
            get { return _laudoNotaFiscalServico; }
            set { _laudoNotaFiscalServico = value; }
        }

        public DateTime LaudoDataCriacao
        {
            get { return _laudoDataCriacao; }
            set { _laudoDataCriacao = value; }
        }

        public DateTime LaudoDataConclusao
        {
            get { return _laudoDataConclusao; }
            set { _laudoDataConclusao = value; }
        }

        public DateTime InspecaoDataAbertura
        {
            get { return _inspecaoDataAbertura; }
            set { _inspecaoDataAbertura = value; }
        }

        public DateTime InspecaoDataEmissao
        {
            get { return _inspecaoDataEmissao; }
            set { _inspecaoDataEmissao = value; }
        }

        public DateTime InspecaoDataValidade
        {
            get { return _inspecaoDataValidade; }
            set { _inspecaoDataValidade = value; }
        }

        /// <summary>
        /// Keeps the member's spelling as it stands, so bindings that refer to it by name must use
        /// InsecaoNomeInspetor.
        /// </summary>
        public string InsecaoNomeInspetor
        {
            get { return _insecaoNomeInspetor; }
            set { _insecaoNomeInspetor = value; }
        }

        public string InspecaoCpfInspetor
        {
            get { return _inspecaoCpfInspetor; }
            set { _inspecaoCpfInspetor = value; }
        }

        /// <summary>
        /// The stored CPF is stripped of any mask first, so "123.456.789-01" and "12345678901"
        /// reach RenderMask in the same form; the pattern has 11 digit slots.
        /// </summary>
        public string InspecaoCpfInspetorFormtado
        {
            get
            {               
                string _cpfInspetor = Otimiza.MaskedString.RemoveMask(_inspecaoCpfInspetor);
                return Otimiza.MaskedString.RenderMask(_cpfInspetor, "###.###.###-##");
            }
        }

        public string InspecaoNomeResponsavel
        {
            get { return _inspecaoNomeResponsavel; }
            set { _inspecaoNomeResponsavel = value; }
        }

        public string InspecaoCpfResponsavel
        {
            get { return _inspecaoCpfResponsavel; }
            set { _inspecaoCpfResponsavel = value; }
        }

        /// <summary>
        /// Same strip-then-mask steps as the inspector CPF, applied to the responsible person's CPF
        /// with the same 11-slot pattern.
        /// </summary>
        public string InspecaoCpfResponsavelFormtado
        {
            get
            {
                string _cpfResponsavel = Otimiza.MaskedString.RemoveMask(_inspecaoCpfResponsavel);
                return Otimiza.MaskedString.RenderMask(_cpfResponsavel, "###.###.###-##");
            }
        }

        public string InspecaoObservacoes
        {
            get { return _inspecaoObservacoes; }
            set { _inspecaoObservacoes = value; }
        }

        public string InspecaoNumeroSelo
        {
            get { return _inspecaoNumeroSelo; }
            set { _inspecaoNumeroSelo = value; }
        }

        public bool Inspecao_Reprovada
        {
            get { return _inspecao_Reprovada; }
            set { _inspecao_Reprovada = value; }
        }
        #endregion

        #region Proprietario
        public string ProprietarioNomeRazaoSocial
        {
            get { return _proprietarioNomeRazaoSocial; }
            set { _proprietarioNomeRazaoSocial = value; }
        }

        public string ProprietarioCpfCnpj
        {
            get { return _proprietarioCpfCnpj; }
            set { _proprietarioCpfCnpj = value; }
        }

        /// <summary>
        /// Strips the mask, then hands RenderMask two patterns, one with 11 digit slots for CPF and
        /// one with 14 for CNPJ, so a single field can hold either document.
        /// </summary>
        public string ProprietarioCpfCnpjFormtado
        {
            get
            {
                
                string _cpfcnpj = Otimiza.MaskedString.RemoveMask(_proprietarioCpfCnpj);
                return Otimiza.MaskedString.RenderMask(_cpfcnpj, new string[]{"###.###.###-##", "##.###.###/####-##"});
            }
        }

        public string ProprietarioInscricaoMunicipal
        {
            get { return _proprietarioInscricaoMunicipal; }
            set { _proprietarioInscricaoMunicipal = value; }
        }

        public string ProprietarioInscricaoEstadual
        {
            get { return _proprietarioInscricaoEstadual; }
            set { _proprietarioInscricaoEstadual = value; }
        }

        public string ProprietarioCep
        {
            get { return _proprietarioCep; }
            set { _proprietarioCep = value; }
        }

        /// <summary>
        /// CEP strip-then-mask with an 8-slot pattern, five digits, a hyphen, then three.
        /// </summary>
        public string ProprietarioCepFormatado
        {
            get
            {                
                string _cep = Otimiza.MaskedString.RemoveMask(_proprietarioCep);
                return Otimiza.MaskedString.RenderMask(_cep, "#####-###");
            }
        }

        public string ProprietarioMunicipio
        {
            get { return _proprietarioMunicipio; }
            set { _proprietarioMunicipio = value; }
        }

        public string ProprietarioUf
        {
            get { return _proprietarioUf; }
            set { _proprietarioUf = value; }
        }

        public string ProprietarioEndereco
        {
            get { return _proprietarioEndereco; }
            set { _proprietarioEndereco = value; }
        }

        public string ProprietarioBairro
        {
            get { return _proprietarioBairro; }
            set { _proprietarioBairro = value; }
        }

        public string ProprietarioNumero
        {
            get { return _proprietarioNumero; }
            set { _proprietarioNumero = value; }
        }

        public string ProprietarioComplemento
        {
            get { return _proprietarioComplemento; }
            set { _proprietarioComplemento = value; }
        }

        public string ProprietarioTelefone
        {
            get { return _proprietarioTelefone; }
            set { _proprietarioTelefone = value; }
        }

        public string ProprietarioTelefoneDDD
        {
            get { return _proprietarioTelefoneDDD; }
            set { _proprietarioTelefoneDDD = value; }
        }

        /// <summary>
        /// The number is masked against an 8-slot and a 9-slot pattern; the area code is only
        /// stripped, not masked. The result is always "(ddd) number", so an empty DDD still
        /// produces "() " in front of the number.
        /// </summary>
        public string ProprietarioTelefoneFormatado
        {
            get
            {
                string _tel = Otimiza.MaskedString.RemoveMask(_proprietarioTelefone);
                _tel = Otimiza.MaskedString.RenderMask(_tel, new string[]{"####-####", "#####-####"});
                string _ddd = Otimiza.MaskedString.RemoveMask(_proprietarioTelefoneDDD);
                return string.Format("({0}) {1}", _ddd, _tel);
            }
        }

        public string ProprietarioCelular
        {
            get { return _proprietarioCelular; }
            set { _proprietarioCelular = value; }
        }

        public string ProprietarioCelularDDD
        {
            get { return _proprietarioCelularDDD; }
            set { _proprietarioCelularDDD = value; }
        }

        /// <summary>
        /// Same steps as ProprietarioTelefoneFormatado, applied to the mobile number and its own
        /// area code.
        /// </summary>
        public string ProprietarioCelularFormatado
        {
            get
            {
                string _cel = Otimiza.MaskedString.RemoveMask(_proprietarioCelular);
                _cel = Otimiza.MaskedString.RenderMask(_cel, new string[] { "####-####", "#####-####" });
                string _ddd = Otimiza.MaskedString.RemoveMask(_proprietarioCelularDDD);
                return string.Format("({0}) {1}", _ddd, _cel);
            }
        }

        public string ProprietarioEmail
        {
            get { return _proprietarioEmail; }
            set { _proprietarioEmail = value; }
        }
        #endregion

        #region Veiculo
        public string VeiculoRenavam
        {
            get { return _veiculoRenavam; }
            set { _veiculoRenavam = value; }
        }

        public string VeiculoPlaca
        {
            get { return _veiculoPlaca; }
            set { _veiculoPlaca = value; }
        }

        /// <summary>
        /// Returns early when the stripped plate is empty, so a vehicle without a plate shows an
        /// empty string instead of passing an empty value to RenderMask. Otherwise the plate is
        /// masked into seven slots with a hyphen after the third.
        /// </summary>
        public string VeiculoPlacaFormatada
        {
            get 
            {
                string _placa = Otimiza.MaskedString.RemoveMask(_veiculoPlaca);
                if (_placa == string.Empty)
                {
                    return _placa;
                }
                return Otimiza.MaskedString.RenderMask(_placa, "###-####"); 
            }
        }

        public string VeiculoChassi
        {
            get { return _veiculoChassi; }
            set { _veiculoChassi = value; }
        }

        public string VeiculoEspecie
        {
            get { return _veiculoEspecie; }
            set { _veiculoEspecie = value; }
        }

        public string VeiculoTipo
        {
            get { return _veiculoTipo; }
            set { _veiculoTipo = value; }
        }

        public string VeiculoCarrocaria
        {
            get { return _veiculoCarrocaria; }
            set { _veiculoCarrocaria = value; }
        }

        public string VeiculoCombustivel
        {
            get { return _veiculoCombustivel; }
            set { _veiculoCombustivel = value; }
        }

        public string VeiculoMarcaModelo
        {
            get { return _veiculoMarcaModelo; }
            set { _veiculoMarcaModelo = value; }
        }

        public string VeiculoAnoFabricacao
        {
            get { return _veiculoAnoFabricacao; }
            set { _veiculoAnoFabricacao = value; }
        }

        public string VeiculoAnoModelo
        {
            get { return _veiculoAnoModelo; }
            set { _veiculoAnoModelo = value; }
        }

        public string VeiculoCapacidadePassageiros
        {
            get { return _veiculoCapacidadePassageiros; }
            set { _veiculoCapacidadePassageiros = value; }
        }

        public string VeiculoPotencia
        {
            get { return _veiculoPotencia; }
            set { _veiculoPotencia = value; }
        }

        public string VeiculoCilindrada
        {
            get { return _veiculoCilindrada; }
            set { _veiculoCilindrada = value; }
        }

        public string VeiculoPbt
        {
            get { return _veiculoPbt; }
            set { _veiculoPbt = value; }
        }

        public string VeiculoCmt
        {
            get { return _veiculoCmt; }
            set { _veiculoCmt = value; }
        }

        public string VeiculoTara
        {
            get { return _veiculoTara; }
            set { _veiculoTara = value; }
        }

        public string VeiculoCor
        {
            get { return _veiculoCor; }
            set { _veiculoCor = value; }
        }

        public string VeiculoNumeroEixos
        {
            get { return _veiculoNumeroEixos; }
            set { _veiculoNumeroEixos = value; }
        }
        #endregion

        #region Empresa

        public string EmpresaCnpj
        {
            get { return _empresaCnpj; }
            set { _empresaCnpj = value; }
        }

        /// <summary>
        /// The company document is always masked with the 14-slot CNPJ pattern; unlike the owner
        /// document, no CPF pattern is offered.
        /// </summary>
        public string EmpresaCnpjFormtado
        {
            get
            {

                string _cnpj = Otimiza.MaskedString.RemoveMask(_empresaCnpj);
                return Otimiza.MaskedString.RenderMask(_cnpj, "##.###.###/####-##");
            }
        }

        public string EmpresaNome
        {
            get { return _empresaNome; }
            set { _empresaNome = value; }
        }

        public string EmpresaRazaoSocial
        {
            get { return _empresaRazaoSocial; }
            set { _empresaRazaoSocial = value; }
        }

        public string EmpresaIdentificacaoRapida
        {
            get { return _empresaIdentificacaoRapida; }
            set { _empresaIdentificacaoRapida = value; }
        }

        public string EmpresaCep
        {
            get { return _empresaCep; }
            set { _empresaCep = value; }
        }

        /// <summary>
        /// Same CEP handling as the owner: strip, then apply the 8-slot pattern.
        /// </summary>
        public string EmpresaCepFormatado
        {
            get
            {
                string _cep = Otimiza.MaskedString.RemoveMask(_empresaCep);
                return Otimiza.MaskedString.RenderMask(_cep, "#####-###");
            }
        }

        public string EmpresaEndereco
        {
            get { return _empresaEndereco; }
            set { _empresaEndereco = value; }
        }

        public string EmpresaBairro
        {
            get { return _empresaBairro; }
            set { _empresaBairro = value; }
        }

        public string EmpresaComplemento
        {
            get { return _empresaComplemento; }
            set { _empresaComplemento = value; }
        }

        public string EmpresaNumero
        {
            get { return _empresaNumero; }
            set { _empresaNumero = value; }
        }

        public string EmpresaTelefone
        {
            get { return _empresaTelefone; }
            set { _empresaTelefone = value; }
        }

        public string EmpresaTelefoneDDD
        {
            get { return _empresaTelefoneDDD; }
            set { _empresaTelefoneDDD = value; }
        }

        /// <summary>
        /// Same phone layout as the owner: 8- or 9-slot number mask, stripped area code in
        /// parentheses, and "() " when the area code is empty.
        /// </summary>
        public string EmpresaTelefoneFormatado
        {
            get
            {
                string _tel = Otimiza.MaskedString.RemoveMask(_empresaTelefone);
                _tel = Otimiza.MaskedString.RenderMask(_tel, new string[] { "####-####", "#####-####" });
                string _ddd = Otimiza.MaskedString.RemoveMask(_empresaTelefoneDDD);
                return string.Format("({0}) {1}", _ddd, _tel);
            }
        }

        public string EmpresaEmail
        {
            get { return _empresaEmail; }
            set { _empresaEmail = value; }
        }

        public byte[] EmpresaLogomarca
        {
            get { return _empresaLogomarca; }
            set { _empresaLogomarca = value; }
        }
        #endregion

        #region Projeto

        public string ProjetoNome
        {
            get { return _projetoNome; }
            set { _projetoNome = value; }
        }

        public string ProjetoIdentificacaoRapida
        {
            get { return _projetoIdentificacaoRapida; }
            set { _projetoIdentificacaoRapida = value; }
        }

        public string ProjetoTituloLaudo
        {
            get { return _projetoTituloLaudo; }
            set { _projetoTituloLaudo = value; }
        }        

        public byte[] ProjetoLogomarca
        {
            get { return _projetoLogomarca; }
            set { _projetoLogomarca = value; }
        }
        #endregion

        #region Orgao

        public string OrgaoNome
        {
            get { return _orgaoNome; }
            set { _orgaoNome = value; }
        }

        public string OrgaoNomeIdentificacaoRapida
        {
            get { return _orgaoNomeIdentificacaoRapida; }
            set { _orgaoNomeIdentificacaoRapida = value; }
        }

        public string OrgaoMunicipio
        {
            get { return _orgaoMunicipio; }
            set { _orgaoMunicipio = value; }
        }

        public string OrgaoUf
        {
            get { return _orgaoUf; }
            set { _orgaoUf = value; }
        }

        public string OrgaoTelefone
        {
            get { return _orgaoTelefone; }
            set { _orgaoTelefone = value; }
        }

        public string OrgaoTelefoneDDD
        {
            get { return _orgaoTelefoneDDD; }
            set { _orgaoTelefoneDDD = value; }
        }

        /// <summary>
        /// Orgao phone follows the same strip, mask and "(ddd) number" composition used for the
        /// owner and the company.
        /// </summary>
        public string OrgaoTelefoneFormatado
        {
            get
            {
                string _tel = Otimiza.MaskedString.RemoveMask(_orgaoTelefone);
                _tel = Otimiza.MaskedString.RenderMask(_tel, new string[] { "####-####", "#####-####" });
                string _ddd = Otimiza.MaskedString.RemoveMask(_orgaoTelefoneDDD);
                return string.Format("({0}) {1}", _ddd, _tel);
            }
        }

        public byte[] OrgaoLogomarca
        {
            get { return _orgaoLogomarca; }
            set { _orgaoLogomarca = value; }
        }
        #endregion 

        /// <summary>
        /// XmlIgnore keeps XmlSerializer from writing the checklist when this object is serialized.
        /// The setter replaces the whole list, so any list taken earlier from the getter is no
        /// longer the one GetDataSetRepresentation reads.
        /// </summary>
        [XmlIgnore]
        public List<RQAItemCheckListLaudoReport> ItensCheckList
        {
            get { return _itensCheckList; }
            set { _itensCheckList = value; }
        }     

        #endregion //Propriedades publicas

        #region Métodos publicos

        /// <summary>
        /// Builds a new DataSet on each call, so later property changes need another call to show
        /// up. Tables go in this order: this object's values, the checklist, then a one-row Fotos
        /// table.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            OtimizaCsla.Data.ObjectAdapter adapter = new OtimizaCsla.Data.ObjectAdapter();

            DataSet ds = new DataSet("LaudoRQADataSet");

            // The adapter is handed this whole object under the table name LaudoRQA, so every
            // public property, formatted ones included, is a candidate for that table.
            adapter.Fill(ds, "LaudoRQA", this);

            // The checklist goes to its own ItensCheckList table, separate from the single-object
            // LaudoRQA table, so each item can have its own row.
            adapter.Fill(ds, "ItensCheckList", _itensCheckList);

            DataTable fotosTable = new DataTable("Fotos");

            // The row is created before any columns are filled in and is added only after the fill
            // below, so it carries whatever columns and values the chosen list's Fill put into the
            // table.
            DataRow fotosRow = fotosTable.NewRow();

            // A non-null RQA list means the four-argument constructor was used; its Fill takes the
            // table and row by ref and also gets the project images, process photos and folder
            // path.
            if (_listaImagensRQA != null)
            {
                _listaImagensRQA.Fill(ref fotosTable, ref fotosRow, _listaImagensProjeto, _listaFotosProcesso, _caminhoPastaFotosRQA);
            }
            else
            {
                // Project-only path; if the project list is also null this call throws a
                // NullReferenceException.
                _listaImagensProjeto.Fill(fotosTable, fotosRow);
            }
            
            // Exactly one row is added, so every photo or image ends up as a column of this single
            // row, not as separate rows.
            fotosTable.Rows.Add(fotosRow);

            ds.Tables.Add(fotosTable);

            return ds;
        }

        /// <summary>
        /// Builds the same DataSet as GetDataSetRepresentation, writes only its schema to fileName,
        /// and returns the DataSet so the caller can reuse the filled data without building it
        /// again.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        } 
        #endregion //Métodos publicos
    }
}
