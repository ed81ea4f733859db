/*
 * Keeps one module's permission state for data binding in five ModuloAcao slots: Visualizacao,
 * Inclusao, Edicao, Exclusao and Execucao. Each slot is exposed through a bool flag, an "Existe"
 * check and a permission-name property. Name setters trim the value and turn null into empty, and
 * most setters call CSLA's PropertyHasChanged only when the value really differs, which marks the
 * object dirty and notifies bindings. The constructor puts the same five instances into
 * ListaAcoes, so the list and the properties read and write shared objects.
 */
using System;
using System.Collections.Generic;
using Csla.Core;

namespace SIV.Library.Usuarios.Permissoes
{
	[Serializable()]
	public class ModuloPermissao : BusinessBase
	{
		#region Propriedades
		private string _grupo = string.Empty;
		public string Grupo
		{
			get { return _grupo; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_grupo.Equals(value))
				{
					_grupo = value;
					PropertyHasChanged("Grupo");
				}
			}
		}

		private string _modulo = string.Empty;
		public string Modulo
		{
			get { return _modulo; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_modulo.Equals(value))
				{
					_modulo = value;
					PropertyHasChanged("Modulo");
				}
			}
		}

		/// <summary>
		/// Holds the very instances behind the action properties, not copies. Changing an item
		/// through this list skips PropertyHasChanged, so the object is not marked dirty.
		/// </summary>
		private List<ModuloAcao> _listaAcoes = new List<ModuloAcao>();
		public List<ModuloAcao> ListaAcoes
		{
			get { return _listaAcoes; }
		}		

		private ModuloAcao _visualizacao = new ModuloAcao();
		public ModuloAcao Visualizacao
		{
			get
			{
				return _visualizacao;
			}
		}
		/// <summary>
		/// A change is raised only when the flag flips; setting true twice raises one notification.
		/// </summary>
		public bool Visualizar
		{
			get
			{
				return _visualizacao.Ativo;
			}
			set
			{
				if (!_visualizacao.Ativo.Equals(value))
				{
					_visualizacao.Ativo = value;
					PropertyHasChanged("Visualizar");
				}
			}
		}
		/// <summary>
		/// True only when a permission name was assigned. A name that was empty or only whitespace
		/// was trimmed to empty and counts as absent.
		/// </summary>
		public bool VisualizarExiste
		{
			get { return (!string.IsNullOrEmpty(_visualizacao.Nome)); }
		}
		public string VisualizarPermissaoNome 
		{
			get
			{
				return _visualizacao.Nome;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				// The comparison runs after trimming, so assigning " X " over "X" raises no
				// change.
				if (!_visualizacao.Nome.Equals(value))
				{
					_visualizacao.Nome = value;
					PropertyHasChanged("VisualizarPermissaoNome");
				}
			}
		}
		
		
		private ModuloAcao _inclusao = new ModuloAcao();
		public ModuloAcao Inclusao
		{
			get
			{
				return _inclusao;
			}
		}
		public bool Incluir
		{
			get
			{
				return _inclusao.Ativo;
			}
			set
			{
				if (!_inclusao.Ativo.Equals(value))
				{
					_inclusao.Ativo = value;
					PropertyHasChanged("Incluir");
				}
			}
		}
		public bool IncluirExiste
		{
			get { return (!string.IsNullOrEmpty(_inclusao.Nome)); }
		}
		public string IncluirPermissaoNome
		{
			get
			{
				return _inclusao.Nome;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_inclusao.Nome.Equals(value))
				{
					_inclusao.Nome = value;
					PropertyHasChanged("IncluirPermissaoNome");
				}
			}
		}
		

		private ModuloAcao _edicao = new ModuloAcao();
		public ModuloAcao Edicao
		{
			get
			{
				return _edicao;
			}
		}
		public bool Editar
		{
			get
			{
				return _edicao.Ativo;
			}
			set
			{
				if (!_edicao.Ativo.Equals(value))
				{
					_edicao.Ativo = value;
					PropertyHasChanged("Editar");
				}
			}
		}
		public bool EditarExiste
		{
			get { return (!string.IsNullOrEmpty(_edicao.Nome)); }
		}
		public string EditarPermissaoNome
		{
			get
			{
				return _edicao.Nome;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_edicao.Nome.Equals(value))
				{
					_edicao.Nome = value;
					PropertyHasChanged("EditarPermissaoNome");
				}
			}
		}


		private ModuloAcao _exclusao = new ModuloAcao();
		public ModuloAcao Exclusao
		{
			get
			{
				return _exclusao;
			}
		}
		public bool Excluir
		{
			get
			{
				return _exclusao.Ativo;
			}
			set
			{
				if (!_exclusao.Ativo.Equals(value))
				{
					_exclusao.Ativo = value;
					PropertyHasChanged("Excluir");
				}
			}
		}
		public bool ExcluirExiste
		{
			get { return (!string.IsNullOrEmpty(_exclusao.Nome)); }
		}
		public string ExcluirPermissaoNome
		{
			get
			{
				return _exclusao.Nome;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_exclusao.Nome.Equals(value))
				{
					_exclusao.Nome = value;
					PropertyHasChanged("ExcluirPermissaoNome");
				}
			}
		}

		/// <summary>
		/// Unlike the other four slots, this one has no public ModuloAcao accessor and is reachable
		/// as an object only through ListaAcoes.
		/// </summary>
		private ModuloAcao _execucao = new ModuloAcao();
		public bool Executar
		{
			get
			{
				return _execucao.Ativo;
			}
			// Unlike the other flags, this raises PropertyHasChanged on every assignment, even
			// when the value is unchanged, so the object becomes dirty anyway.
			set
			{
				_execucao.Ativo = value;
				PropertyHasChanged("Executar");
			}
		}
		public bool ExecutarExiste
		{
			get { return (!string.IsNullOrEmpty(_execucao.Nome)); }
		}
		public string ExecutarPermissaoNome
		{
			get
			{
				return _execucao.Nome;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_execucao.Nome.Equals(value))
				{
					_execucao.Nome = value;
					PropertyHasChanged("ExecutarPermissaoNome");
				}
			}
		}
		#endregion

		/// <summary>
		/// Assigns the field directly, so grupo skips the Grupo setter's trimming and null handling
		/// and raises no property change.
		/// </summary>
		public ModuloPermissao(string grupo)
		{
			_grupo = grupo;
			// The order of these adds fixes each slot's index in ListaAcoes: 0 Visualizacao, 1
			// Inclusao, 2 Edicao, 3 Exclusao, 4 Execucao.
			_listaAcoes.Add(_visualizacao);
			_listaAcoes.Add(_inclusao);
			_listaAcoes.Add(_edicao);
			_listaAcoes.Add(_exclusao);
			_listaAcoes.Add(_execucao);
		}
	}
}
