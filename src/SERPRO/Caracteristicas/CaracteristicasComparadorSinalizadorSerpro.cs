/*
 * Compares two CaracteristicaSerpro objects field by field and gives one Color property per
 * compared field: white when both values match, yellow when they differ. Text fields are compared
 * after their accents are stripped by RemoverAcentos, and the other fields are compared with plain
 * ==. The constructor subscribes to PropertyChanged on both objects, so any change in either one
 * recounts the differing fields through reflection, keeps the previous count and then calls
 * AttributesHaveChanged. Instances are created only through GetComparador.
 */
using System;
using System.Linq;
using System.Text;
using Otimiza;
using System.Drawing;

namespace SIV.Library.SERPRO.Caracteristicas
{
    public class CaracteristicasComparadorSinalizadorSerpro : Csla.BusinessBase<CaracteristicasComparadorSinalizadorSerpro>
    {
        /// <summary>
        /// AtualizarInterface counts a field as changed when its Color equals _camposDiferentes, so
        /// these two colors must stay distinct; if they were equal, every Color property would be
        /// counted.
        /// </summary>
        private Color _camposIguais = Color.White;
        private Color _camposDiferentes = Color.Yellow;

        CaracteristicaSerpro _caracteristica1;
        CaracteristicaSerpro _caracteristica2;
        int _numeroAlteracoes;
        /// <summary>
        /// Holds the count from before the latest recount, so callers can compare it with
        /// NumeroAlteracoes to see whether the last edit raised or lowered the number of
        /// differences.
        /// </summary>
        int _numeroAlteracoesOld;
        public int NumeroAlteracoes
        {
            get{return this._numeroAlteracoes;}
        }
        public int NumeroAlteracoesOld
        {
            get { return this._numeroAlteracoesOld; }
        }
        /// <summary>
        /// Strictly greater than three: with exactly three differing fields this is still false.
        /// </summary>
        public bool NumeroAlteracoesExcedidas
        {
            get
            {
                return ( _numeroAlteracoes > 3 );
            }

        }
        public Color Renavam
        {
            get{return AplicarCorCorrespondente(this._caracteristica1.Renavam == this._caracteristica2.Renavam);}
        }
        public Color EspecieVeiculo
        {
            // Accent-insensitive but case-sensitive: "Ônibus" and "Onibus" both reduce to "Onibus"
            // and stay white, while "onibus" and "Onibus" turn yellow.
            get{return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.EspecieVeiculo) == RemoverAcentos(this._caracteristica2.EspecieVeiculo));}
        }
        public Color TipoVeiculo
        {
            get{return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.TipoVeiculo) == RemoverAcentos(this._caracteristica2.TipoVeiculo));}
        }
        public Color MarcaModelo
        {
            get{return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.MarcaModelo) == RemoverAcentos(this._caracteristica2.MarcaModelo));}
        }
        public Color Placa
        {
            get{return AplicarCorCorrespondente(this._caracteristica1.Placa == this._caracteristica2.Placa);}
        }
        public Color NotaFiscalVeiculoNumero
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.NotaFiscalVeiculoNumero == this._caracteristica2.NotaFiscalVeiculoNumero); }
        }
        public Color Potencia
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.Potencia == this._caracteristica2.Potencia); }
        }
        public Color Cilindradas
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.Cilindradas == this._caracteristica2.Cilindradas); }
        }
        public Color Cor
        {
            get { return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.Cor) == RemoverAcentos(this._caracteristica2.Cor)); }
        }
        public Color Combustivel
        {
            get { return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.Combustivel) == RemoverAcentos(this._caracteristica2.Combustivel)); }
        }
        public Color CapacidadePassageiros
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.CapacidadePassageiros == this._caracteristica2.CapacidadePassageiros); }
        }
        public Color CapacidadeCarga
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.CapacidadeCarga == this._caracteristica2.CapacidadeCarga); }
        }
        public Color Tara
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.Tara == this._caracteristica2.Tara); }
        }
        public Color Pbt
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.Pbt == this._caracteristica2.Pbt); }
        }
        public Color Cmt
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.Cmt == this._caracteristica2.Cmt); }
        }
        public Color AnoFabricacao
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.AnoFabricacao == this._caracteristica2.AnoFabricacao); }
        }
        public Color AnoModelo
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.AnoModelo == this._caracteristica2.AnoModelo); }
        }
        public Color Chassi
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.Chassi == this._caracteristica2.Chassi); }
        }
        public Color ChassiTipoRemarcacao
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.ChassiTipoRemarcacao == this._caracteristica2.ChassiTipoRemarcacao); }
        }
        public Color TipoMontagem
        {
            get { return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.TipoMontagem) == RemoverAcentos(this._caracteristica2.TipoMontagem)); }
        }
        public Color NumeroEixos
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.NumeroEixos == this._caracteristica2.NumeroEixos); }
        }
        public Color NumeroEixosAuxiliar
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.NumeroEixosAuxiliar == this._caracteristica2.NumeroEixosAuxiliar); }
        }
        public Color NumeroEixosTraseiro
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.NumeroEixosTraseiro == this._caracteristica2.NumeroEixosTraseiro); }
        }
        public Color Carrocaria
        {
            get { return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.Carrocaria) == RemoverAcentos(this._caracteristica2.Carrocaria)); }
        }
        public Color Uf
        {
            get { return AplicarCorCorrespondente(this._caracteristica1.Uf == this._caracteristica2.Uf); }
        }
        
        /// <summary>
        /// The handlers are attached before the first count, so the count is current from
        /// construction; afterwards c1 and c2 hold references to this comparator through their
        /// events for as long as they stay subscribed.
        /// </summary>
        private CaracteristicasComparadorSinalizadorSerpro(CaracteristicaSerpro c1, CaracteristicaSerpro c2)
        {
            this._caracteristica1 = c1;
            this._caracteristica2 = c2;
            this._caracteristica1.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_caracteristica_PropertyChanged);
            this._caracteristica2.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_caracteristica_PropertyChanged);
            // First count; _numeroAlteracoesOld receives the field default 0 here, because
            // _numeroAlteracoes has not yet been set.
            AtualizarInterface();
        }
        private void _caracteristica_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            AtualizarInterface();
        }
        public static CaracteristicasComparadorSinalizadorSerpro GetComparador(CaracteristicaSerpro c1, CaracteristicaSerpro c2)
        {
            return new CaracteristicasComparadorSinalizadorSerpro(c1, c2);
        }

        /// <summary>
        /// The identity combines both Ids in argument order, so GetComparador(a, b) and
        /// GetComparador(b, a) give different ids.
        /// </summary>
        protected override object GetIdValue()
        {
            return string.Format("{0}:{1}", this._caracteristica1.Id, this._caracteristica2.Id);
        }
        private Color AplicarCorCorrespondente( bool valoresIguais )
        {

            if (valoresIguais)
                return _camposIguais;
            else
            {
                return _camposDiferentes;
            }
        }
        private void AtualizarInterface()
        {
            this._numeroAlteracoesOld = this._numeroAlteracoes;
            // Takes public instance properties declared in this class whose type is Color, so the
            // int and bool properties are skipped. Each getter runs again, re-evaluating every
            // comparison, and the count is the number that return _camposDiferentes. A new Color
            // property added here is counted automatically.
            this._numeroAlteracoes = this.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly)
                .Count(p => p.PropertyType == typeof(Color) && _camposDiferentes.Equals(p.GetValue(this, null)));
            // Called only after both counts are stored, so anything reacting to it reads the
            // updated totals.
            this.AttributesHaveChanged();
        }

        private string RemoverAcentos(string texto)
        {
            // FormD splits a letter such as "ç" into "c" plus a combining cedilla, and the loop
            // then drops the combining marks, so "Ação" becomes "Acao". A null texto throws a
            // NullReferenceException here, so every accent-compared field must be non-null on both
            // objects.
            string comAcento = texto.Normalize(NormalizationForm.FormD);
            StringBuilder semAcento = new StringBuilder();
            for (int i = 0; i < comAcento.Length; i++)
            {
                //The NonSpacingMark category denotes a
                //Unicode character that is to be combined with the character that precedes it 
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(comAcento[i]) != System.Globalization.UnicodeCategory.NonSpacingMark)
                    semAcento.Append(comAcento[i]);
            }
            return semAcento.ToString();
        }
    }
}
