using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIV.Library.SERPRO.Tabelas.DefeitosSerpro;

namespace SIV.Library.SERPRO.Defeitos
{
    /// <summary>
    /// Coleção da entidade Filha Defeito -  DefeitoChild
    /// </summary>
    [Serializable()]
    public class DefeitoList : BusinessListBase<DefeitoList, DefeitoChild>
    {
        #region Construtores
        /// <summary>
        /// Mesmo retorno de NewList();
        /// </summary>
        protected override object AddNewCore()
        {
            DefeitoChild newObject = DefeitoChild.New();
            Add(newObject);
            return newObject;
        }
        /// <summary>
        /// Construtor privado para obrigar acesso aos métodos Factory
        /// Coleção da entidade Filha Defeito -  DefeitoChild
        /// </summary>
        private DefeitoList() { }
        #endregion
        #region Factory Methods
        /// <summary>
        /// Retorna uma nova suite criada um objeto leve de defeito de dados default.
        /// </summary>
        /// <returns>Objeto novo.</returns>
        public static DefeitoList New()
        {
            return new DefeitoList();
        }
        /// <summary>
        /// Recuperar Defeito por chave primária e entidade inspecao FK
        /// </summary>
        public static DefeitoList Get(int inspecaoId)
        {
            return DataPortal.Fetch<DefeitoList>(new FilterCriteria(inspecaoId));
        }
        #endregion
        #region Métodos Auxiliares
        /// <summary>
        /// Retorna true se for possível recuperar uma instância de Defeito.
        /// </summary>
        /// <returns>True ou false.</returns>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ResultadoGet");
        }
        /// <summary>
        /// Retorna true se for possível criar uma instância de Defeito.
        /// </summary>
        /// <returns>True ou false.</returns>
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ResultadoAdd");
        }
        /// <summary>
        /// Retorna true se for possível alterar o objeto.
        /// </summary>
        /// <returns>True ou false.</returns>
        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ResultadoUpdate");

        }
        /// <summary>
        /// Retorna true se for possível remover o objeto.
        /// </summary>
        /// <returns>True ou false.</returns>
        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ResultadoDelete");
        }
        #endregion
        #region Pontos de Acesso do DataPortal
        #region Data Access - Select e Load
        /// <summary>
        /// Carrega uma coleção de informações de Defeito.
        /// </summary>
        /// <param name="criteria">Critérios de seleção das instâncias recuperadas.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Executar os métodos de Fetch para carregar todas as propriedades do objeto.
        /// </summary>
        /// <param name="cn">Conexão a ser usada no processamento.</param>
        /// <param name="criteria">Critérios de seleção das instâncias recuperadas.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {

                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_Defeito_GetList";
                cm.Parameters.AddWithValue("@InspecaoId", criteria.InspecaoId);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(DefeitoChild.Get(dr));
                    }
                }
            }
        }
        #endregion
        #region Data Access - Insert, Update e Delete
        /// <summary>
        /// Persiste todas as alterações de um objeto Defeito em uma coleção de Filhos.
        /// </summary>
        protected override void DataPortal_Update()
        {
            this.RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                // Remover os itens excluídos
                foreach (DefeitoChild deleted in DeletedList)
                {
                    deleted.DeleteSelf(cn);
                }
                // Limpar a lista de itens excluídos
                this.DeletedList.Clear();

                //Atualizar os dados de cada detalhes de um objeto
                foreach (DefeitoChild child in this)
                {
                    if (child.IsNew)
                    {
                        child.Insert(cn, this);
                    }
                    else
                    {
                        child.Update(cn, this);
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }
        #endregion
        #endregion
        #region Métodos de Comandos
        public void IncluirDefeito(string codigo, int inspecaoId)
        {
            DefeitoSerpro mDefeitoGrupoInfo = null;
            DefeitoSerpro mDefeitoElementoInfo = null;
            DefeitoSerpro mDefeitoItemInfo = null;

            if (!DefeitoSerpro.Get(codigo).HasData)
            {
                //deixamos passar o defeito sem inserir o mesmo se ele não for encontrado na suite homologada.
                return;
            }

            string[] defeito = codigo.Split('.');

            DefeitoChild newChild;

            for (int i = 0; i < defeito.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        try
                        {
                            mDefeitoGrupoInfo = DefeitoSerpro.Get(defeito[0]);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        break;
                    case 1:
                        try
                        {
                            mDefeitoElementoInfo = DefeitoSerpro.Get(string.Format("{0}.{1}", defeito[0], defeito[1]));
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        break;
                    case 2:
                        try
                        {
                            mDefeitoItemInfo = DefeitoSerpro.Get(string.Format("{0}.{1}.{2}", defeito[0], defeito[1], defeito[2]));
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        break;
                }
            }

            newChild = this.AddNew();
            newChild.InspecaoId = inspecaoId;

            if (defeito.Length == 1)
            {
                AdicionarDadosGrupo(newChild, mDefeitoGrupoInfo);
                this.ApplyEdit();
            }
            else if (defeito.Length == 2)
            {
                AdicionarDadosGrupo(newChild, mDefeitoGrupoInfo);
                AdicionarDadosElemento(newChild, mDefeitoElementoInfo);
                this.ApplyEdit();
            }
            else if (defeito.Length == 3)
            {
                AdicionarDadosGrupo(newChild, mDefeitoGrupoInfo);
                AdicionarDadosElemento(newChild, mDefeitoElementoInfo);
                AdicionarDadosItem(newChild, mDefeitoItemInfo);
                this.ApplyEdit();
            }
        }

        private void AdicionarDadosItem(DefeitoChild child, DefeitoSerpro defeitoInfo)
        {
            child.DefeitoCodigo = defeitoInfo.Codigo;
            child.DefeitoDescricao = defeitoInfo.Descricao;
            child.ItemDravolin = defeitoInfo.ItemDravolin;
        }

        private void AdicionarDadosElemento(DefeitoChild child, DefeitoSerpro defeitoInfo)
        {
            child.ElementoCodigo = defeitoInfo.Codigo;
            child.ElementoDescricao = defeitoInfo.Descricao;
            child.ItemDravolin = defeitoInfo.ItemDravolin;
        }

        private void AdicionarDadosGrupo(DefeitoChild child, DefeitoSerpro defeitoInfo)
        {
            child.GrupoCodigo = defeitoInfo.Codigo;
            child.GrupoDescricao = defeitoInfo.Descricao;
            child.ItemDravolin = defeitoInfo.ItemDravolin;
        }

        public DefeitoChild GetDefeitoByCodigo(string codigo)
        {
            foreach (DefeitoChild item in this)
            {
                if (item.GrupoCodigo == codigo)
                {
                    return item;
                }
            }
            return null;
        }

        public void RemoverDefeito(object codigo)
        {
            this.Remove(GetById(codigo));
        }

        public bool GrupoPossuiDefeito(string codigoGrupo)
        {
            foreach (var item in this)
            {
                if ((item.GrupoCodigo == codigoGrupo) && (item.ElementoCodigo.Split('.').Length > 1))
                {
                    return true;
                }
            }
            return false;
        }

        public DefeitoChild GetById(object id)
        {
            foreach (var item in this)
            {
                if (item.GetId.ToString().Equals(id.ToString()))
                {
                    return item;
                }
            }
            return null;
        }
        #endregion


        #region Criteria
        /// <summary>
        /// Classe do critério com filtro para recuperação do objeto.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            public int InspecaoId;

            public FilterCriteria(int inspecaoId)
            {
                InspecaoId = inspecaoId;
            }

        }
        #endregion
    }
}
