/*
 * Compares two Caracteristica objects field by field and exposes one Color per field: white when
 * the values match, yellow when they differ. The constructor subscribes to PropertyChanged on both
 * objects, and each change on either side calls AtualizarInterface. That method reads every public
 * Color property through reflection while _contandoAlteracoes is on, so each mismatch adds one to
 * _numeroAlteracoes. It keeps the previous total in _numeroAlteracoesOld and then calls
 * AttributesHaveChanged. Descriptive text fields are compared after RemoverAcentos strips
 * diacritics; all others are compared exactly. Instances come only from GetComparador.
 */
using System;
using System.Linq;
using System.Text;
using Csla;
using System.Drawing;
using System.Globalization;

namespace SIV.Library.Caracteristicas
{
    public class CaracteristicasComparadorSinalizador : BusinessBase<CaracteristicasComparadorSinalizador>
    {
        #region Properties

        /// <summary>
        /// Neither may be null: the constructor subscribes to their events and the Color getters
        /// read them directly.
        /// </summary>
        private Caracteristica _caracteristica1;
        private Caracteristica _caracteristica2;

        /// <summary>
        /// Number of fields that differed at the last recount. It is only ever changed inside
        /// AtualizarInterface.
        /// </summary>
        private int _numeroAlteracoes;
        /// <summary>
        /// The total from the recount before the last one, so callers can see whether the latest
        /// change raised or lowered the number of differences.
        /// </summary>
        private int _numeroAlteracoesOld;

        public int NumeroAlteracoes
        {
            get
            {
                return _numeroAlteracoes;
            }
        }

        public int NumeroAlteracoesOld
        {
            get
            {
                return _numeroAlteracoesOld;
            }
        }

        /// <summary>
        /// True once more than three fields differ; three differences still count as not exceeded.
        /// </summary>
        public Boolean NumeroAlteracoesExcedidas
        {
            get
            {
                return _numeroAlteracoes > 3;
            }
        }

        #region Cores dos campos

        private Color _camposIguais = Color.White;
        private Color _camposDiferentes = Color.Yellow;
        /// <summary>
        /// Set only while AtualizarInterface reads the properties. A UI binding that reads a Color
        /// getter at any other time gets the colour without changing the count.
        /// </summary>
        private Boolean _contandoAlteracoes;

        /// <summary>
        /// Renavam.
        /// </summary>
        public Color Renavam
        {
            get
            {
                // Compared exactly, so accents and letter case both count as differences.
                return AplicarCorCorrespondente(this._caracteristica1.Renavam == this._caracteristica2.Renavam);
            }
        }

        /// <summary>
        /// Especie do Veículo.
        /// </summary>
        public Color EspecieVeiculo
        {
            get
            {
                // Accents are ignored but letter case is not: "CAMINHÃO" and "CAMINHAO" match,
                // while "Caminhao" and "CAMINHAO" do not.
                return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.EspecieVeiculo) == RemoverAcentos(this._caracteristica2.EspecieVeiculo));
            }
        }

        /// <summary>
        /// Tipo do Veículo.
        /// </summary>
        public Color TipoVeiculo
        {
            get
            {
                return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.TipoVeiculo) == RemoverAcentos(this._caracteristica2.TipoVeiculo));
            }
        }

        /// <summary>
        /// Marca/Modelo.
        /// </summary>
        public Color MarcaModelo
        {
            get
            {
                return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.MarcaModelo) == RemoverAcentos(this._caracteristica2.MarcaModelo));
            }
        }

        /// <summary>
        /// Placa.
        /// </summary>
        public Color Placa
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.Placa == this._caracteristica2.Placa);
            }
        }

        /// <summary>
        /// Nota Fiscal.
        /// </summary>
        public Color NotaFiscalVeiculoNumero
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.NotaFiscalVeiculoNumero == this._caracteristica2.NotaFiscalVeiculoNumero);
            }
        }

        /// <summary>
        /// Potência.
        /// </summary>
        public Color Potencia
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.Potencia == this._caracteristica2.Potencia);
            }
        }

        /// <summary>
        /// Cilindradas.
        /// </summary>
        public Color Cilindradas
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.Cilindradas == this._caracteristica2.Cilindradas);
            }
        }

        /// <summary>
        /// Cor.
        /// </summary>
        public Color Cor
        {
            get
            {
                return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.Cor) == RemoverAcentos(this._caracteristica2.Cor));
            }
        }

        /// <summary>
        /// Combustível.
        /// </summary>
        public Color Combustivel
        {
            get
            {
                return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.Combustivel) == RemoverAcentos(this._caracteristica2.Combustivel));
            }
        }

        /// <summary>
        /// Número de passegeiros.
        /// </summary>
        public Color CapacidadePassageiros
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.CapacidadePassageiros == this._caracteristica2.CapacidadePassageiros);
            }
        }

        /// <summary>
        /// Carga máximas suportada(m³).
        /// </summary>
        public Color CapacidadeCarga
        {
            get
            {
                // Exact comparison of double values, so any difference in the stored number,
                // however small, marks the field.
                return AplicarCorCorrespondente(this._caracteristica1.CapacidadeCarga == this._caracteristica2.CapacidadeCarga);
            }
        }

        /// <summary>
        /// Peso veicular (kg).
        /// </summary>
        public Color Tara
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.Tara == this._caracteristica2.Tara);
            }
        }

        /// <summary>
        /// Capacidade de Tração Total(PBT).
        /// </summary>
        public Color Pbt
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.Pbt == this._caracteristica2.Pbt);
            }
        }

        /// <summary>
        /// Capacidade de Tração em Combinação(CMT).
        /// </summary>
        public Color Cmt
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.Cmt == this._caracteristica2.Cmt);
            }
        }

        /// <summary>
        /// Ano de fabricação.
        /// </summary>
        public Color AnoFabricacao
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.AnoFabricacao == this._caracteristica2.AnoFabricacao);
            }
        }

        /// <summary>
        /// Ano do modelo.
        /// </summary>
        public Color AnoModelo
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.AnoModelo == this._caracteristica2.AnoModelo);
            }
        }

        /// <summary>
        /// Número do chassi.
        /// </summary>
        public Color Chassi
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.Chassi == this._caracteristica2.Chassi);
            }
        }

        /// <summary>
        /// Remarcação do Chassi.
        /// </summary>
        public Color ChassiTipoRemarcacao
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.ChassiTipoRemarcacao == this._caracteristica2.ChassiTipoRemarcacao);
            }
        }

        /// <summary>
        /// Montagem.
        /// </summary>
        public Color TipoMontagem
        {
            get
            {
                return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.TipoMontagem) == RemoverAcentos(this._caracteristica2.TipoMontagem));
            }
        }

        /// <summary>
        /// Número de eixos.
        /// </summary>
        public Color NumeroEixos
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.NumeroEixos == this._caracteristica2.NumeroEixos);
            }
        }

        /// <summary>
        /// Número de eixos auxiliares.
        /// </summary>
        public Color NumeroEixosAuxiliar
        {
            get
            {
                // Compared as exact strings, without the accent removal used for the descriptive
                // text fields.
                return AplicarCorCorrespondente(this._caracteristica1.NumeroEixosAuxiliar == this._caracteristica2.NumeroEixosAuxiliar);
            }
        }

        /// <summary>
        /// Número de eixos tandem.
        /// </summary>
        public Color NumeroEixosTraseiro
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.NumeroEixosTraseiro == this._caracteristica2.NumeroEixosTraseiro);
            }
        }

        /// <summary>
        /// Carroçari.
        /// </summary>
        public Color Carrocaria
        {
            get
            {
                return AplicarCorCorrespondente(RemoverAcentos(this._caracteristica1.Carrocaria) == RemoverAcentos(this._caracteristica2.Carrocaria));
            }
        }

        /// <summary>
        /// Uf.
        /// </summary>
        public Color Uf
        {
            get
            {
                return AplicarCorCorrespondente(this._caracteristica1.Uf == this._caracteristica2.Uf);
            }
        }

        #endregion

        #endregion
        #region Construtor

        /// <summary>
        /// Private, so GetComparador is the only way in. The closing AtualizarInterface call fills
        /// NumeroAlteracoes before any property has changed, so the count is valid right after
        /// construction.
        /// </summary>
        private CaracteristicasComparadorSinalizador(Caracteristica c1, Caracteristica c2)
        {
            this._caracteristica1 = c1;
            this._caracteristica2 = c2;

            // The same handler serves both objects. Because each Caracteristica holds a reference
            // to this comparer through its event, the comparer stays reachable for as long as
            // either object does.
            this._caracteristica1.PropertyChanged += _caracteristica_PropertyChanged;
            this._caracteristica2.PropertyChanged += _caracteristica_PropertyChanged;

            this.AtualizarInterface();
        }

        private void _caracteristica_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Recounts on every property change, whatever the property, and compares all fields
            // again.
            this.AtualizarInterface();
        }

        #endregion

        public static CaracteristicasComparadorSinalizador GetComparador(Caracteristica c1, Caracteristica c2)
        {
            return new CaracteristicasComparadorSinalizador(c1, c2);
        }

        protected override object GetIdValue()
        {
            // Combines both Ids, for example 5 and 9 give "5:9", so comparers for different pairs
            // have different identities.
            return String.Format("{0}:{1}", this._caracteristica1.Id, this._caracteristica2.Id);
        }

        #region Métodos de aplicacão de cor aos campos

        /// <summary>
        /// Returns the colour and, only during a recount, counts the mismatch as a side effect.
        /// This is why reading the properties in AtualizarInterface is enough to compute the total.
        /// </summary>
        private Color AplicarCorCorrespondente(Boolean valoresIguais)
        {
            if (valoresIguais)
                return this._camposIguais;
            else
            {
                if (this._contandoAlteracoes)
                    this._numeroAlteracoes++;

                return this._camposDiferentes;
            }
        }

        private void AtualizarInterface()
        {
            // The old total is saved before the reset. For example, going from 2 differences to 4
            // leaves Old 2, New 4 and NumeroAlteracoesExcedidas true.
            this._numeroAlteracoesOld = _numeroAlteracoes;
            this._numeroAlteracoes = 0;

            this._contandoAlteracoes = true;
            try
            {
                // Reading each public Color property runs its getter, and the getter does the
                // counting. Any Color property added later is therefore included in the count
                // automatically. The returned value is discarded.
                foreach (var propriedade in this.GetType().GetProperties().Where(p => p.PropertyType == typeof(Color)))
                    propriedade.GetValue(this, null);
            }
            finally
            {
                // The flag is cleared in finally, so a getter that throws does not leave later
                // reads counting.
                this._contandoAlteracoes = false;
            }

            // Called only after the count is complete and the flag is cleared. Anything it
            // triggers therefore sees the new totals, and reading colours does not add to them.
            this.AttributesHaveChanged();
        }

        #endregion

        /// <summary>
        /// FormD splits a letter such as "ã" into "a" plus a combining mark, and the loop drops
        /// every NonSpacingMark. For example, "CARROÇARIA" becomes "CARROCARIA". The text must not
        /// be null, since Normalize is called on it directly.
        /// </summary>
        private String RemoverAcentos(String texto)
        {
            String normalizado = texto.Normalize(NormalizationForm.FormD);

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < normalizado.Length; i++)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(normalizado[i]) != UnicodeCategory.NonSpacingMark)
                    sb.Append(normalizado[i]);
            }

            return sb.ToString();
        }
    }
}
