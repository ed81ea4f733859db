/*
 * Owner contact built on Contato, whose Logradouro and Numero requirements depend on the service
 * type it is loaded for. The factory methods create or fetch through the CSLA DataPortal and then
 * set TipoServico, whose setter re-runs validation so the instance rules see the new type. The
 * lookup methods normalize a CPF/CNPJ, query ContatoViewListInfo with a quoted filter, and load
 * the first match as a Proprietario.
 */
using Csla;
using Csla.Validation;
using Otimiza;
using OtimizaCsla;
using OtimizaCsla;
using PrincipalLibrary.Contatos;
using SIV.Library.Servicos;
using System;
using System.ComponentModel;
using PrincipalLibrary.GruposGerenciais;

namespace SIV.Library.Contatos
{
    [Serializable]
    public class Proprietario : Contato
    {
        #region " Atributos e Propriedades de Negócio"

        TipoServicoEnum _tipoServico;
        /// <summary>
        /// The setter calls no PropertyHasChanged, so changing the type does not mark the object
        /// dirty, but it does call CheckRules so the Logradouro and Numero rules are evaluated
        /// against the new type.
        /// </summary>
        [NotNotifyPropertyChange]
        public TipoServicoEnum TipoServico
        {
            get
            {
                return _tipoServico;
            }
            set
            {
                _tipoServico = value;
                ValidationRules.CheckRules();
            }
        }


        #endregion

        #region " Factory Methods"

        public static Proprietario NewProprietario(Guid grupoGerencialId, TipoServicoEnum tipoServico)
        {
            // TipoServico is assigned after the DataPortal call, and its setter's CheckRules is
            // what evaluates the instance rules with the requested type.
            Proprietario proprietario = DataPortal.Create<Proprietario>(new CreateCriteria(grupoGerencialId));
            proprietario.TipoServico = tipoServico;
            return proprietario;
        }

        public static Proprietario GetProprietario(Guid id, TipoServicoEnum tipoServico)
        {
            Proprietario proprietario = DataPortal.Fetch<Proprietario>(new Criteria(id));
            proprietario.TipoServico = tipoServico;
            return proprietario;
        }

        public static void DeleteProprietario(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region " Validação "
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Preencher, se necessário, as regras de campos obrigatórios
            ValidationRules.AddRule(CommonRules.StringRequired, "Municipio");
            ValidationRules.AddRule(CommonRules.StringRequired, "UF");
        }

        #endregion

        #region " Autorização "

        protected override void AddAuthorizationRules()
        {
        }

        /// <summary>
        /// Instance rules are used here because both rules read this object's TipoServico, not only
        /// the value of the checked property.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            base.AddInstanceBusinessRules();
            ValidationRules.AddInstanceRule(LogradouroRule, "Logradouro");
            ValidationRules.AddInstanceRule(NumeroRule, "Numero");
        }

        private bool LogradouroRule(object target, RuleArgs e)
        {
            // Example: with TipoServico LaudoSerpro an empty Logradouro passes; with any other
            // type a null or empty Logradouro fails with the message below.
            if (TipoServico != TipoServicoEnum.LaudoSerpro && string.IsNullOrEmpty(Logradouro))
            {
                e.Description = "Informe o logradouro";
                return false;
            }

            return true;
        }

        private bool NumeroRule(object target, RuleArgs e)
        {
            // Same condition as LogradouroRule, applied to Numero.
            if (TipoServico != TipoServicoEnum.LaudoSerpro && string.IsNullOrEmpty(Numero))
            {
                e.Description = "Informe o número";
                return false;
            }

            return true;
        }

        #endregion

        #region " Métodos "

        public override Contato BuscarPorCpfCnpj(string cpfCnpj)
        {
            // Removing and then re-rendering the mask makes masked and unmasked input, such as
            // 12345678901 and 123.456.789-01, produce the same text for the filter; RenderMask
            // chooses between the CPF and CNPJ patterns.
            cpfCnpj = MaskedString.RemoveMask(cpfCnpj);
            cpfCnpj = MaskedString.RenderMask(cpfCnpj, "###.###.###-##", "##.###.###/####-##");

            // Single quotes are doubled because the value goes inside a quoted literal, and a null
            // CPF/CNPJ becomes an empty literal; GetId returning Guid.Empty means no match,
            // reported as null.
            var id = ContatoViewListInfo.GetId(string.Format("CPF_CNPJ='{0}'", (cpfCnpj ?? string.Empty).Replace("'", "''")));
            if (id == Guid.Empty)
                return null;

            // The loaded owner takes this instance's TipoServico, so the same validation applies
            // to it.
            return GetProprietario(id,TipoServico);
        }

        public static Contato BuscarPorCpfCnpj(string cpfCnpj,Guid idGrupoGerencial)
        {
            cpfCnpj = MaskedString.RemoveMask(cpfCnpj);
            cpfCnpj = MaskedString.RenderMask(cpfCnpj, "###.###.###-##", "##.###.###/####-##");

            // Rows are limited to the management group and ordered by Leasing ascending; only the
            // first row is loaded, always with TipoServico NI, and an empty result gives null.
            var contatos = ContatoViewListInfo.Get(string.Format(" CPF_CNPJ='{0}' ", (cpfCnpj ?? string.Empty).Replace("'", "''")),
                                                                 " Leasing ASC ", idGrupoGerencial);
            if (contatos.Count == 0)
                return null;

            return GetProprietario(contatos[0].Id,TipoServicoEnum.NI);
        }

        public static Contato BuscarPorCpfCnpjLeasing(string cpfCnpj, Guid idGrupoGerencial)
        {
            // Unlike the other lookups the input is not re-masked, so it is compared exactly as
            // given; rows whose Leasing is true are excluded.
            var contatos = ContatoViewListInfo.Get(string.Format("CPF_CNPJ='{0}' AND (Leasing IS NULL OR Leasing='false') ", (cpfCnpj ?? string.Empty).Replace("'", "''")),
                                                                 idGrupoGerencial);
            if (contatos.Count > 0)
                return GetProprietario(contatos[0].Id, TipoServicoEnum.NI);

            return null;
        }
        #endregion
    }
}
