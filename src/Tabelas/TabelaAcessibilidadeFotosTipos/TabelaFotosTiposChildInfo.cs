/*
 * Holds one photo type row as a read-only child item and turns its type code and photo number into
 * display text. The internal Get is the only way to create one: it calls the private constructor,
 * which copies the reader's current row into the fields, so the caller must have advanced the
 * reader first. TextoToolTip joins the number with the upper-cased stored text.
 * TextToolTipResumido ignores the stored text and picks a fixed short label from the type code and
 * the number.
 */
using System;
using System.Data;
using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaAcessibilidadeFotosTipos
{
    [Serializable()]
    public class TabelaFotosTiposChildInfo : ReadOnlyBase<TabelaFotosTiposChildInfo>
    {
        #region Business Methods
        private int _id;
        private string _caracteristicaTipo = string.Empty;        
        private int _fotoNumero;
        private bool _fotoRequerida;
        private string _textoToolTip = string.Empty;

        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        [System.ComponentModel.DataObjectField(true, false)]
        public string CaracteristicaTipo
        {
            get { return _caracteristicaTipo; }
        }

        public int FotoNumero
        {
            get { return _fotoNumero; }
        }

        public bool FotoRequerida
        {
            get { return _fotoRequerida; }
        }

        public string TextoToolTip
        {
            // Example: FotoNumero 3 with stored text "lateral" gives "3 - LATERAL".
            get { return _fotoNumero.ToString() + " - " + _textoToolTip.ToUpper(); }
        }

        public string TextToolTipResumido
        {
            get 
            {
                string textoTip = "";

                // Types "U" and "R" share labels for photos 1 to 5 and 10 to 12 but differ for 6
                // to 9. The comparison is exact and case-sensitive, so "u" matches neither branch.
                if (CaracteristicaTipo.Equals("U"))
                {
                    switch (FotoNumero)
                    {
                        case 1:
                            textoTip = "Traseira c/ ident. da placa e ens. de opac.";
                            break;
                        case 2:
                            textoTip = "Interna salão veic. (habtáculo p/ traseira)";
                            break;
                        case 3:                            
                            textoTip = "Interna salão veic. (traseira p/ habtáculo)";
                            break;
                        case 4:                            
                            textoTip = "Lateral e portas de serviço";
                            break;
                        case 5:                            
                            textoTip = "Bancos preferenciais";
                            break;
                        case 6:                            
                            textoTip = "Dispositivo tátil e Interruptor";
                            break;
                        case 7:                            
                            textoTip = "Degraus e perfil de acabamento";
                            break;
                        case 8:                            
                            textoTip = "Plataforma elevatória*";
                            break;
                        case 9:                            
                            textoTip = "Box*";
                            break;
                        case 10:
                            textoTip = "Outros";
                            break;
                        case 11:                            
                            textoTip = "Foto de pneu";
                            break;
                        case 12:                            
                            textoTip = "Foto de faixa refletiva";
                            break;

                        // A number outside 1 to 12 returns an empty string at once, with no number
                        // prefix.
                        default:
                            return string.Empty;
                    }                    
                }
                else if (CaracteristicaTipo.Equals("R"))
                {
                    switch (FotoNumero)
                    {
                        case 1:                            
                            textoTip = "Traseira c/ ident. da placa e ens. de opac.";
                            break;
                        case 2:                            
                            textoTip = "Interna salão veic. (habtáculo p/ traseira)";
                            break;
                        case 3:
                            textoTip = "Interna salão veic. (traseira p/ habtáculo)";
                            break;
                        case 4:
                            textoTip = "Lateral e portas de serviço";
                            break;
                        case 5:
                            textoTip = "Bancos preferenciais";
                            break;
                        case 6:
                            textoTip = "Dispositivo tátil (bancos preferenciais)";
                            break;
                        case 7:
                            textoTip = "Interruptor (bancos preferenciais)";
                            break;
                        case 8:
                            textoTip = "Degraus e perfil de acabamento";
                            break;
                        case 9:
                            textoTip = "Local da Cadeira de transbordo*";
                            break;
                        case 10:
                            textoTip = "Outros";
                            break;
                        case 11:   
                            textoTip = "Foto de pneu";
                            break;
                        case 12:
                            textoTip = "Foto de faixa refletiva";
                            break;
                        default:
                            return string.Empty;
                    }                    
                }

                // Example: type "R" with photo 9 gives "9 - Local da Cadeira de transbordo*". A
                // type other than "U" or "R" skips both switches, so photo 4 gives "4 - " with
                // nothing after the dash.
                return string.Format("{0} - {1}", FotoNumero.ToString(), textoTip);
            }
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Id is the identity CSLA uses when comparing these items.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Internal, so only code in this assembly, such as TabelaFotosTiposListInfo, builds items
        /// from a reader.
        /// </summary>
        internal static TabelaFotosTiposChildInfo Get(SafeDataReader dr)
        {
            return new TabelaFotosTiposChildInfo(dr);
        }

        private TabelaFotosTiposChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Data Access
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            // load child objects
            FetchChildren(dr);
        }

        /// <summary>
        /// All five columns must be readable. Any failure is rethrown as DataReaderException and
        /// leaves the constructor, so no partly filled item is returned.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // field-object collection
            try
            {
                _id = dr.GetInt32("Id");
                _caracteristicaTipo = dr.GetString("CaracteristicaTipo");                
                _fotoNumero = dr.GetInt32("FotoNumero");
                _fotoRequerida = dr.GetBoolean("FotoRequerida");
                _textoToolTip = dr.GetString("TextoToolTip");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        // loads child objects
        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
    }
}
