/*
 * Holds three settable values with no logic of its own: the OsAbertaPorEscoposAutorizados flag, a
 * list of escopoInspecaoAutorizado items and a TipoVeiculoSerpro.
 */
using System.Collections.Generic;
using SerproWebService.Cliente;
using SerproWebService.Cliente.SerproWebServiceSisCsv;
using SIV.Library.SERPRO.Tabelas.TiposVeiculosSerpro;
using OtimizaCoreSF;

namespace SIV.Library
{
    public class EscoposAutorizados
    {
        /// <summary>
        /// Defaults to false until the setter is called.
        /// </summary>
        private bool _osAbertaPorEscoposAutorizados;
        /// <summary>
        /// Has no initializer, so EscoposInspecaoAutorizados returns null until a list is assigned,
        /// and callers must check before iterating.
        /// </summary>
        private List<escopoInspecaoAutorizado> _escoposAutorizados;
        /// <summary>
        /// Also null until TipoVeiculo is set.
        /// </summary>
        private TipoVeiculoSerpro _tipoVeiculo;

        public bool OsAbertaPorEscoposAutorizados
        {
            get
            {
                return _osAbertaPorEscoposAutorizados;
            }
            set
            {
                _osAbertaPorEscoposAutorizados = value;
            }
        }

        public List<escopoInspecaoAutorizado> EscoposInspecaoAutorizados
        {
            get
            {
                return _escoposAutorizados;
            }
            set
            {
                _escoposAutorizados = value;
            }
        }

        public TipoVeiculoSerpro TipoVeiculo
        {
            get
            {
                return _tipoVeiculo;
            }
            set
            {
                _tipoVeiculo = value;
            }
        }
    }
}
