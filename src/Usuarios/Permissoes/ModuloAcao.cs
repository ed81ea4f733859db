/*
 * Holds one action's name and on/off flag. The name setter turns null into empty and trims
 * whitespace, so Nome is never null.
 */
using System;

namespace SIV.Library.Usuarios.Permissoes
{
	[Serializable()]
	public class ModuloAcao
	{
		private string _nome = string.Empty;
		public string Nome
		{
			get { return _nome; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_nome.Equals(value))
				{
					_nome = value;
				}
			}
		}
		private bool _ativo = false;
		public bool Ativo
		{
			get { return _ativo; }
			set
			{
				if (!_ativo.Equals(value))
				{
					_ativo = value;
				}
			}
		}
	}
}
