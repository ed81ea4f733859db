/*
 * Top-level object behind one inspection report. It holds the issuing body's name, tax number,
 * address, phone, email, stamp, accreditation and responsible person; the report number and check
 * digit; a logo; project identification and accreditation validity; and the blocks with the report
 * data itself. Three read-only properties build display strings from the stored fields.
 * SisLitLaudoReport creates an empty instance, callers fill it through the setters, and
 * GetDataSetRepresentation then adds it and its nested blocks as separate tables. DadosEmpresa and
 * DadosLaudo start null and must be assigned before that call, because it reads members of
 * DadosLaudo directly.
 */
using System;

namespace SIV.Library.SisLit.Report
{
    [Serializable]
    public class LaudoSisLit
    {
        #region Orgao
        /// <summary>
        /// All the body's fields start empty, so the formatted properties below never meet null
        /// unless a setter passes one in.
        /// </summary>
        private string _orgaoRazaoSocial = string.Empty;
        private string _orgaoCnpj = string.Empty;
        private string _orgaoEndereco = string.Empty;
        private string _orgaoEnderecoNumero = string.Empty;
        private string _orgaoEnderecoComplemento = string.Empty;
        private string _orgaoEndereMunicipio = string.Empty;
        private string _orgaoEnderecoUf = string.Empty;
        private string _orgaoTelefoneDDD = string.Empty;
        private string _orgaoTelefone = string.Empty;
        private string _orgaoEmail = string.Empty;
        private string _orgaoCarimbo = string.Empty;
        private string _orgaoNumeroAcreditacao = string.Empty;
        private string _orgaoResponsavelNome = string.Empty;
        private string _textoComplementarPadrao = string.Empty;

        public string OrgaoRazaoSocial
        {
            get
            {
                return _orgaoRazaoSocial;
            }
            set
            {
                _orgaoRazaoSocial = value;
            }
        }
        public string OrgaoCnpj
        {
            get
            {
                return _orgaoCnpj;
            }
            set
            {
                _orgaoCnpj = value;
            }
        }
        public string OrgaoEndereco
        {
            get
            {
                return _orgaoEndereco;
            }
            set
            {
                _orgaoEndereco = value;
            }
        }
        public string OrgaoEnderecoNumero
        {
            get
            {
                return _orgaoEnderecoNumero;
            }
            set
            {
                _orgaoEnderecoNumero = value;
            }
        }
        public string OrgaoEnderecoComplemento
        {
            get
            {
                return _orgaoEnderecoComplemento;
            }
            set
            {
                _orgaoEnderecoComplemento = value;
            }
        }
        public string OrgaoEnderecoMunicipio
        {
            get
            {
                return _orgaoEndereMunicipio;
            }
            set
            {
                _orgaoEndereMunicipio = value;
            }
        }
        public string OrgaoEnderecoUf
        {
            get
            {
                return _orgaoEnderecoUf;
            }
            set
            {
                _orgaoEnderecoUf = value;
            }
        }
        /// <summary>
        /// Builds the pattern street, number, optional complement, then city/state. With street E,
        /// number N, city M, state U and no complement, the result is "E - N - M/U"; with
        /// complement C it is "E - N / C - M/U". A null or empty complement drops the " / " part
        /// entirely, but an empty number or city still leaves its separators in place.
        /// </summary>
        public string OrgaoEnderecoFormatado
        {
            get
            {
                return string.Format("{0} - {1}{2} - {3}/{4}", _orgaoEndereco, _orgaoEnderecoNumero, string.IsNullOrEmpty(_orgaoEnderecoComplemento) ? string.Empty : string.Format(" / {0}", _orgaoEnderecoComplemento), _orgaoEndereMunicipio, _orgaoEnderecoUf);
            }
        }
        public string OrgaoTelefoneDDD
        {
            get
            {
                return _orgaoTelefoneDDD;
            }
            set
            {
                _orgaoTelefoneDDD = value;
            }
        }
        public string OrgaoTelefone
        {
            get
            {
                return _orgaoTelefone;
            }
            set
            {
                _orgaoTelefone = value;
            }
        }

        /// <summary>
        /// Joins the area code and number as "(DDD)number". A number of 8 or 9 characters, counting
        /// any mask characters, is stripped of its mask and re-rendered with the patterns
        /// "####-####" and "#####-####". An empty number gives an empty string. The area code is
        /// never checked, so an empty one yields "()" before the number. The number must not be
        /// null, because Equals is called on it.
        /// </summary>
        public string OrgaoTelefoneFormatado
        {
            get
            {
                if (!_orgaoTelefone.Equals(string.Empty))
                {
                    switch (_orgaoTelefone.Length)
                    {
                        case 8:
                        case 9:
                            return string.Format("({0}){1}", _orgaoTelefoneDDD, Otimiza.MaskedString.RenderMask(Otimiza.MaskedString.RemoveMask(_orgaoTelefone), "####-####", "#####-####"));
                    }
                }

                // Reached only when the number is non-empty and its length is neither 8 nor 9; it
                // is then printed raw. For example, area code 11 with number 1234567 gives
                // "(11)1234567".
                if (!_orgaoTelefone.Equals(string.Empty))
                {
                    return string.Format("({0}){1}", _orgaoTelefoneDDD, _orgaoTelefone);
                }

                return string.Empty;
            }
        }
        public string OrgaoEmail
        {
            get
            {
                return _orgaoEmail;
            }
            set
            {
                _orgaoEmail = value;
            }
        }
        public string OrgaoCarimbo
        {
            get
            {
                return _orgaoCarimbo;
            }
            set
            {
                _orgaoCarimbo = value;
            }
        }
        public string OrgaoNumeroAcreditacao
        {
            get
            {
                return _orgaoNumeroAcreditacao;
            }
            set
            {
                _orgaoNumeroAcreditacao = value;
            }
        }
        public string OrgaoResponsavelNome
        {
            get
            {
                return _orgaoResponsavelNome;
            }
            set
            {
                _orgaoResponsavelNome = value;
            }
        }

        public string TextoComplementarPadrao
        {
            get
            {
                return _textoComplementarPadrao;
            }
            set
            {
                _textoComplementarPadrao = value;
            }
        }

        #endregion

        #region Laudo

        /// <summary>
        /// Unlike the CTPP and equipment control blocks below, these two are not created with the
        /// instance.
        /// </summary>
        private DadosEmpresaSisLit _dadosEmpresa;
        private DadosLaudoSisLit _dadosLaudo;

        public DadosEmpresaSisLit DadosEmpresa
        {
            get
            {
                return _dadosEmpresa;
            }
            set
            {
                _dadosEmpresa = value;
            }
        }
        public DadosLaudoSisLit DadosLaudo
        {
            get
            {
                return _dadosLaudo;
            }
            set
            {
                _dadosLaudo = value;
            }
        }

        private int _laudoNumero;
        public int LaudoNumero
        {
            get
            {
                return _laudoNumero;
            }
            set
            {
                _laudoNumero = value;
            }
        }

        private int _laudoDigitoVerificador;

        public int LaudoDigitoVerificador
        {
            get
            {
                return _laudoDigitoVerificador;
            }
            set
            {
                _laudoDigitoVerificador = value;
            }
        }

        /// <summary>
        /// Pads the number with zeros to 9 digits and the check digit to 2, joined by a hyphen. For
        /// example, number 1234 with digit 7 gives "000001234-07". Values longer than the padding
        /// width are printed in full, not cut.
        /// </summary>
        public string LaudoNumeroFormatado
        {
            get
            {
                return string.Format("{0}-{1}", _laudoNumero.ToString().PadLeft(9, '0'),
                                     _laudoDigitoVerificador.ToString().PadLeft(2, '0'));
            }
        }

        #endregion

        #region Logomarca
        /// <summary>
        /// The logo bytes default to null, and nothing here checks their format.
        /// </summary>
        private byte[] _orgaoLogomarca;

        public byte[] OrgaoLogomarca
        {
            get
            {
                return _orgaoLogomarca;
            }
            set
            {
                _orgaoLogomarca = value;
            }
        }

        #endregion


        #region Projeto

        private string _projetoIdentificacaoRapida = string.Empty;
        public string ProjetoIdentificacaoRapida
        {
            get
            {
                return _projetoIdentificacaoRapida;
            }
            set
            {
                _projetoIdentificacaoRapida = value;
            }
        }

        private string _projetoNome = string.Empty;
        public string ProjetoNome
        {
            get
            {
                return _projetoNome;
            }
            set
            {
                _projetoNome = value;
            }
        }

        private string _acreditacaoNumero = string.Empty;
        public string AcreditacaoNumero
        {
            get
            {
                return _acreditacaoNumero;
            }
            set
            {
                _acreditacaoNumero = value;
            }
        }

        /// <summary>
        /// Starts at DateTime.MinValue, the value that DadosLaudoSisLit's date strings treat as no
        /// date. Here there is no companion property that blanks it out, so callers see MinValue
        /// itself.
        /// </summary>
        private DateTime _acreditacaoValidade = DateTime.MinValue;
        public DateTime AcreditacaoValidade
        {
            get
            {
                return _acreditacaoValidade;
            }
            set
            {
                _acreditacaoValidade = value;
            }
        }

        #endregion

        #region Controle CTPP

        /// <summary>
        /// Both control blocks are created with the instance, so GetDataSetRepresentation can pass
        /// them to Fill even when the caller never set them.
        /// </summary>
        private DadosControleCtppSisLit _dadosControleCTPP = new DadosControleCtppSisLit();
        public DadosControleCtppSisLit DadosControleCTPP
        {
            get
            {
                return _dadosControleCTPP;
            }
            set
            {
                _dadosControleCTPP = value;
            }
        }
        #endregion

        #region Controle Equipamento

        private DadosControleEquipamentoSisLit _dadosControleEquipamento = new DadosControleEquipamentoSisLit();
        public DadosControleEquipamentoSisLit DadosControleEquipamento
        {
            get
            {
                return _dadosControleEquipamento;
            }
            set
            {
                _dadosControleEquipamento = value;
            }
        }
        #endregion
    }
}
