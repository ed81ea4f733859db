/*
 * Holds the vehicle owner's identification, address and contact data for an inspection report.
 * DadosLaudoSisLit creates one eagerly, and GetDataSetRepresentation adds it as the
 * DadosProprietario table. Every field is a string that starts empty, so a fresh instance never
 * returns null unless a setter is given null. Values are stored exactly as assigned, with no
 * trimming, masking or validation.
 */
namespace SIV.Library.SisLit.Report
{
    [System.Serializable]
    public class DadosProprietarioSisLit
    {

        private string _nomeRazaoSocial = string.Empty;
        public string NomeRazaoSocial
        {
            get
            {
                return this._nomeRazaoSocial;
            }
            set
            {
                this._nomeRazaoSocial = value;
            }
        }
        /// <summary>
        /// CpfCnpj holds either an individual's or a company's tax number in a single field.
        /// Nothing here records which kind it is or checks its length.
        /// </summary>
        private string _cpfCnpj = string.Empty;
        public string CpfCnpj
        {
            get
            {
                return this._cpfCnpj;
            }
            set
            {
                this._cpfCnpj = value;
            }
        }
        private string _inscricaoMunicipal = string.Empty;
        public string InscricaoMunicipal
        {
            get
            {
                return this._inscricaoMunicipal;
            }
            set
            {
                this._inscricaoMunicipal = value;
            }
        }

        private string _incricaoEstadual = string.Empty;
        public string IncricaoEstadual
        {
            get
            {
                return _incricaoEstadual;
            }
            set
            {
                _incricaoEstadual = value;
            }
        }
        /// <summary>
        /// CEP is kept as raw text, so whether it includes a hyphen depends entirely on the caller.
        /// </summary>
        private string _cep = string.Empty;
        public string CEP
        {
            get
            {
                return this._cep;
            }
            set
            {
                this._cep = value;
            }
        }
        private string _municipio = string.Empty;
        public string Municipio
        {
            get
            {
                return this._municipio;
            }
            set
            {
                this._municipio = value;
            }
        }
        /// <summary>
        /// UF is a free string, and nothing limits its length or content.
        /// </summary>
        private string _uf = string.Empty;
        public string UF
        {
            get
            {
                return this._uf;
            }
            set
            {
                this._uf = value;
            }
        }
        private string _endereco = string.Empty;
        public string Endereco
        {
            get
            {
                return this._endereco;
            }
            set
            {
                this._endereco = value;
            }
        }
        private string _bairro = string.Empty;
        public string Bairro
        {
            get
            {
                return this._bairro;
            }
            set
            {
                this._bairro = value;
            }
        }
        private string _numero = string.Empty;
        public string Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                this._numero = value;
            }
        }
        private string _complemento = string.Empty;
        public string Complemento
        {
            get
            {
                return this._complemento;
            }
            set
            {
                this._complemento = value;
            }
        }

        /// <summary>
        /// Each of the two phones is split into an area code and a number. Unlike
        /// LaudoSisLit.OrgaoTelefoneFormatado, this class has no combined formatted form, so any
        /// joining of the two happens in the report.
        /// </summary>
        private string _telefone1DDD = string.Empty;
        public string Telefone1DDD
        {
            get
            {
                return _telefone1DDD;
            }
            set
            {
                _telefone1DDD = value;
            }
        }
        private string _telefone1 = string.Empty;
        public string Telefone1
        {
            get
            {
                return _telefone1;
            }
            set
            {
                _telefone1 = value;
            }
        }
        private string _telefone2DDD = string.Empty;
        public string Telefone2DDD
        {
            get
            {
                return _telefone2DDD;
            }
            set
            {
                _telefone2DDD = value;
            }
        }
        private string _telefone2 = string.Empty;
        public string Telefone2
        {
            get
            {
                return _telefone2;
            }
            set
            {
                _telefone2 = value;
            }
        }

        /// <summary>
        /// Email is stored unchecked, and an empty string means none was given.
        /// </summary>
        private string _email = string.Empty;
        public string Email
        {
            get
            {
                return this._email;
            }
            set
            {
                this._email = value;
            }
        }



    }
}
