using System;
using System.Collections.Generic;
using Otimiza;
using SIV.Library.UsuariosBiometriaUgc;

namespace SIV.Library.UsuariosUgcBiometria
{
    /// <summary>
    /// Representa um usuario
    /// </summary>
    public class UsuarioUgcBiometria : UsuarioUgc
    {
        private Guid _objectId = Guid.NewGuid();
        private DateTime _dataNascimento = InternalDateTime.Now;
        private string _telefone = string.Empty;
        private string _email = string.Empty;
        private bool _contaBloqueada;
        private string _motivoBloqueio = string.Empty;
        private DateTime _cadastroDataHora = InternalDateTime.Now;
        private DateTime _ultimaAlteracaoDataHora = InternalDateTime.Now;
        private bool _cadastrarBiometria;

        private List<DedoEnum> _digitaisCadastradas = new List<DedoEnum>();

        /// <summary>
        /// Construtor do usuario
        /// </summary>
        /// <param name="cpf"></param>
        /// <param name="nomeCompleto"></param>
        /// <param name="crea"></param>
        /// <param name="perfilCodigo"></param>
        /// <param name="dataNascimento"></param>
        /// <param name="telefone"></param>
        /// <param name="email"></param>
        /// <param name="contaBloqueada"></param>
        /// <param name="motivoBloqueio"></param>
        /// <param name="cadastroDataHora"></param>
        /// <param name="ultimaAlteracaoDataHora"></param>
        /// <param name="cadastrarBiometria"></param>
        /// <param name="digitaisCadastradas"></param>
        public UsuarioUgcBiometria(string cpf, string nomeCompleto, string crea,
                                     DateTime dataNascimento, string telefone, string email,
                                     string perfilCodigo, bool contaBloqueada, string motivoBloqueio,
                                     DateTime cadastroDataHora, DateTime ultimaAlteracaoDataHora,
                                     bool cadastrarBiometria,
                                     List<DedoEnum> digitaisCadastradas)
        {
            this.Cpf = cpf;
            this.NomeCompleto = nomeCompleto;
            this.Crea = crea;
            this.PerfilCodigo = perfilCodigo;

            this._dataNascimento = dataNascimento;
            this._telefone = telefone;
            this._email = email;
            this._contaBloqueada = contaBloqueada;
            this._motivoBloqueio = motivoBloqueio;
            this._cadastroDataHora = cadastroDataHora;
            this._ultimaAlteracaoDataHora = ultimaAlteracaoDataHora;
            this._cadastrarBiometria = cadastrarBiometria;
            this._digitaisCadastradas = digitaisCadastradas;
        }

        /// <summary>
        /// Id nao modificavel
        /// </summary>
        public Guid GetObjectId
        {
            get { return _objectId; }
        }

        /// <summary>
        /// Data de nascimento do usuario
        /// </summary>
        public DateTime DataNascimento
        {
            get { return _dataNascimento; }
        }

        /// <summary>
        /// String Formatada da Data de nascimento do usuario
        /// </summary>
        public string DataNascimentoString
        {
            get { return _dataNascimento.ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Telefone do usuario
        /// </summary>
        public string Telefone
        {
            get { return _telefone; }
        }

        /// <summary>
        /// Email do usuario
        /// </summary>
        public string Email
        {
            get { return _email; }
        }

        /// <summary>
        /// Indica se a conta esta habilitada (FALSE - Habilitada) (TRUE - Desabilitada)
        /// </summary>
        public bool ContaBloqueada
        {
            get { return _contaBloqueada; }
        }

        /// <summary>
        /// Motivo do bloqueio da conta
        /// </summary>
        public string MotivoBloqueio
        {
            get { return _motivoBloqueio; }
        }

        /// <summary>
        /// Data-Hora do cadastro da conta
        /// </summary>
        public DateTime CadastroDataHora
        {
            get { return _cadastroDataHora; }
        }

        /// <summary>
        /// String formatada da Data-Hora do cadastro da conta formatada
        /// </summary>
        public string CadastrarDataHoraString
        {
            get { return _cadastroDataHora.ToString("dd/MM/yyy"); }
        }

        /// <summary>
        /// Data-Hora da ultima alteracao dos dados da conta
        /// </summary>
        public DateTime UltimaAlteracaoDataHora
        {
            get { return _ultimaAlteracaoDataHora; }
        }

        /// <summary>
        /// Data-Hora da ultima alteracao dos dados da conta formatada
        /// </summary>
        public string UltimaAlteracaoDataHoraString
        {
            get { return _ultimaAlteracaoDataHora.ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Indica se o usuario ira cadastrar biometria (TRUE - Sim) (FALSE - Nao)
        /// </summary>
        public bool CadastrarBiometria
        {
            get { return _cadastrarBiometria; }
        }

        /// <summary>
        /// Lista de digitais cadastradas
        /// </summary>
        public List<DedoEnum> DigitaisCadastradas
        {
            get { return _digitaisCadastradas; }
        }

        /// <summary>
        /// Limpa a lista de digitais do usuario
        /// </summary>
        public void LimparDigitais()
        {
            _digitaisCadastradas.Clear();
        }
    }
}
