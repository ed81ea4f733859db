/*
 * Wraps one ImpressoraChild so a printer name, four margins and the automatic-print flag can be
 * read and edited in three forms: as integers, as strings for text input, and as integers scaled
 * by 56.7 in the *Crystal properties. The wrapper keeps no copy of any value. Every getter and
 * setter reads or writes the child directly, so changes are visible to anyone holding the same
 * child and are saved with it.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using SIV.Library.Impressoras;

namespace SIV.Library.Parametros
{
	public partial class Impressoras
	{
		public class ImpressoraModelo
		{
			/// <summary>
			/// Set once by the constructor and never replaced. Every property dereferences it, so a
			/// null child passed in fails only at the first property access.
			/// </summary>
			ImpressoraChild _impressoraChild;

			public ImpressoraChild ImpressoraChild
			{
				get{return _impressoraChild;}
			}

			#region Propriedades

			public String ImpressoraNome
			{
				get{ return _impressoraChild.Impressora;}
				set{ _impressoraChild.Impressora = value;}
			}

			public int MargemSuperior
			{
				get{ return _impressoraChild.MargemSuperior;}
				set{ _impressoraChild.MargemSuperior = value;}
			}

			public String MargemSuperiorString
			{
				get
                {
                    return _impressoraChild.MargemSuperior.ToString();
				}
				// Any text Convert.ToInt32 rejects becomes 0 instead of an error: "12" stores 12,
				// while "12.5", "abc", an empty string or a value beyond int range all store 0,
				// and a null string also gives 0. The catch also covers an exception from the
				// child's setter, which is then followed by a second assignment of 0. The other
				// three margin string setters keep the same rule.
				set 
                {
                    try
                    {
                        _impressoraChild.MargemSuperior = Convert.ToInt32(value);
                    }
                    catch
                    {
                        _impressoraChild.MargemSuperior = 0;
                    }
				}
			}

            /// <summary>
            /// 56.7 is close to 1440 twips per inch divided by 25.4 millimetres per inch, so the
            /// *Crystal properties treat the stored margins as millimetres and return twips.
            /// </summary>
            double _conversaoMilimetroTwips = 56.7;

			public int MargemSuperiorCrystal
			{
				get
				{
					// Convert.ToInt32 rounds the product to the nearest integer: a margin of 10
					// gives 567.0 and so 567, and a margin of 3 gives 170.1 and so 170. The other
					// three *Crystal getters compute the same way.
					return Convert.ToInt32(Convert.ToDouble(_impressoraChild.MargemSuperior) * _conversaoMilimetroTwips);
				}
			}



			public int MargemEsquerda
			{
				get{ return _impressoraChild.MargemEsquerda;}
				set{ _impressoraChild.MargemEsquerda = value;}
			}

			public String MargemEsquerdaString
			{
				get
                { return _impressoraChild.MargemEsquerda.ToString();}
				set 
                { 
                    try
                    {
                        _impressoraChild.MargemEsquerda = Convert.ToInt32(value); 
                    }
                    catch
                    {
                        _impressoraChild.MargemEsquerda = 0;
                    }
				}
			}

			public int MargemEsquerdaCrystal
			{
				get
				{
					return Convert.ToInt32(Convert.ToDouble(_impressoraChild.MargemEsquerda) * _conversaoMilimetroTwips);
				}
			}


			public int MargemInferior
			{
				get{ return _impressoraChild.MargemInferior;}
				set{ _impressoraChild.MargemInferior = value;}
			}

			public String MargemInferiorString
			{
				get
                { return _impressoraChild.MargemInferior.ToString();}
				set 
                {
                    try
                    {
                        _impressoraChild.MargemInferior = Convert.ToInt32(value); 
                    }
                    catch
                    {
                        _impressoraChild.MargemInferior = 0;
                    }
				}
			}

            public int MargemInferiorCrystal
            {
                get
                {
                    return Convert.ToInt32(Convert.ToDouble(_impressoraChild.MargemInferior) * _conversaoMilimetroTwips);
                }
            }

            public int MargemDireita
            {
                get{ return _impressoraChild.MargemDireita;}
                set{ _impressoraChild.MargemDireita = value;}
            }

            public String MargemDireitaString
            {
                get
                { return _impressoraChild.MargemDireita.ToString();}
				set 
                {
                    try
                    {
                        _impressoraChild.MargemDireita = Convert.ToInt32(value); 
                    }
                    catch
                    {
                        _impressoraChild.MargemDireita = 0;
                    }
				}
			}

            public int MargemDireitaCrystal
			{
				get
				{
					return Convert.ToInt32(Convert.ToDouble(_impressoraChild.MargemDireita) * _conversaoMilimetroTwips);
				}
			}


			public bool ImpressaoAutomatica
			{
				get{ return _impressoraChild.ImpressaoAutomatica;}
				set{ _impressoraChild.ImpressaoAutomatica = value;}
			}

            public ImpressoraModelo(ImpressoraChild impressoraChild)
            {
				_impressoraChild = impressoraChild;
            }
            #endregion
        }
	}
}
