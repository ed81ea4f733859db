/*
 * Turns a filled LaudoSisLit and its checklist rows into one DataSet for report rendering, and can
 * also write that DataSet's XML schema to a file. A caller constructs it with the image lists,
 * fills LaudoSisLit and ItensCheckList, and then calls GetDataSetRepresentation or SaveXmlSchema.
 * The constructor used decides which image source fills the Imagens table. The four-argument
 * constructor supplies manual photos, process photos and the photo folder, while the one-argument
 * constructor supplies only project images.
 */
using System.Collections.Generic;
using System.Data;
using OtimizaCsla.Data;
using SIV.Library.Fotos;
using SIV.Library.Fotos.Laudo;
using SIV.Library.SisLit.ProjetosImagens;

namespace SIV.Library.SisLit.Report
{
    public class SisLitLaudoReport
    {
        private FotoManualViewListInfo _listaImagens;
        private ProjetoImagemViewListInfo _listaImagensProjeto;
        private FotoViewListInfo _listaFotosProcesso;
        private string _caminhoPastaFotos = string.Empty;
        private List<ItemCheckListLaudoReport> _itensCheckList = new List<ItemCheckListLaudoReport>();
        private LaudoSisLit _laudoSisLit;

        public SisLitLaudoReport(ProjetoImagemViewListInfo listaImagensProjeto, FotoManualViewListInfo listaImagens, FotoViewListInfo listaFotosProcesso, string caminhoPastaFotos)
        {
            _listaImagens = listaImagens;
            _listaImagensProjeto = listaImagensProjeto;
            _listaFotosProcesso = listaFotosProcesso;
            _caminhoPastaFotos = caminhoPastaFotos;
            _laudoSisLit = new LaudoSisLit();
        }

        /// <summary>
        /// Leaves the manual and process photo lists null and the folder path empty, so
        /// GetDataSetRepresentation falls back to project images alone. In that case
        /// listaImagensProjeto must not be null.
        /// </summary>
        public SisLitLaudoReport(ProjetoImagemViewListInfo listaImagensProjeto)
        {
            _listaImagensProjeto = listaImagensProjeto;
            _laudoSisLit = new LaudoSisLit();
        }

        public LaudoSisLit LaudoSisLit
        {
            get
            {
                return _laudoSisLit;
            }
            set
            {
                _laudoSisLit = value;
            }
        }

        /// <summary>
        /// Starts as an empty list, so the checklist table can be filled even when no rows were
        /// added.
        /// </summary>
        public List<ItemCheckListLaudoReport> ItensCheckList
        {
            get
            {
                return _itensCheckList;
            }
            set
            {
                _itensCheckList = value;
            }
        }

        /// <summary>
        /// Each Fill call receives the DataSet, a table name and one object or collection.
        /// DadosLaudo and its DadosEquipamento are dereferenced along the way, so both must be
        /// non-null, or a NullReferenceException is thrown before any image work starts.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            ObjectAdapter objectAdapter = new ObjectAdapter();
            DataSet laudoSisLitDataSet = new DataSet("LaudoSisLitDataSet");


            objectAdapter.Fill(laudoSisLitDataSet, "LaudoSisLit", _laudoSisLit);
            objectAdapter.Fill(laudoSisLitDataSet, "DadosLaudo", _laudoSisLit.DadosLaudo);
            objectAdapter.Fill(laudoSisLitDataSet, "DadosEmpresa", _laudoSisLit.DadosEmpresa);
            objectAdapter.Fill(laudoSisLitDataSet, "DadosProprietario", _laudoSisLit.DadosLaudo.DadosProprietario);
            objectAdapter.Fill(laudoSisLitDataSet, "DadosVeiculo", _laudoSisLit.DadosLaudo.DadosVeiculo);
            objectAdapter.Fill(laudoSisLitDataSet, "Fotos", _laudoSisLit.DadosLaudo.Fotos);
            objectAdapter.Fill(laudoSisLitDataSet, "NaoConformidades", _laudoSisLit.DadosLaudo.NaoConformidades);
            objectAdapter.Fill(laudoSisLitDataSet, "ItensCheckList", _itensCheckList);
            objectAdapter.Fill(laudoSisLitDataSet, "InspecaoMecanizada", _laudoSisLit.DadosLaudo.DadosInspecaoMecanizada);
            objectAdapter.Fill(laudoSisLitDataSet, "AnaliseGases", _laudoSisLit.DadosLaudo.AnaliseGases);
            objectAdapter.Fill(laudoSisLitDataSet, "DadosEquipamento", _laudoSisLit.DadosLaudo.DadosEquipamento);
            objectAdapter.Fill(laudoSisLitDataSet, "DadosIpem", _laudoSisLit.DadosLaudo.DadosIpem);

            objectAdapter.Fill(laudoSisLitDataSet, "DadosEquipamentoBocaVisita", _laudoSisLit.DadosLaudo.DadosEquipamento.DadosEquipamentoBocaVisita);
            objectAdapter.Fill(laudoSisLitDataSet, "DadosEquipamentoGruposProdutos", _laudoSisLit.DadosLaudo.DadosEquipamento.DadosEquipamentoGruposProdutos);

            objectAdapter.Fill(laudoSisLitDataSet, "DadosControleCTPP", _laudoSisLit.DadosControleCTPP);
            objectAdapter.Fill(laudoSisLitDataSet, "DadosControleEquipamento", _laudoSisLit.DadosControleEquipamento);

            // The Imagens table is created last, with a single empty row already attached to it,
            // and that row is what the image lists receive to write into.
            DataTable dataTable = laudoSisLitDataSet.Tables.Add("Imagens");
            DataRow newRow = dataTable.NewRow();
            dataTable.Rows.Add(newRow);

            // A non-null manual list takes precedence and also receives the project list, the
            // process list and the folder path. Its ref parameters let it replace the table or row
            // references. Otherwise, only the project list fills the row.
            if (_listaImagens != null)
            {
                _listaImagens.Fill(ref dataTable, ref newRow, _listaImagensProjeto, _listaFotosProcesso, _caminhoPastaFotos);
            }
            else
            {
                _listaImagensProjeto.Fill(dataTable, newRow);
            }

            return laudoSisLitDataSet;
        }

        /// <summary>
        /// Builds the complete DataSet, images included, writes only its schema to fileName and
        /// returns the DataSet, so the caller can use the data without building it a second time.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet dataSet = GetDataSetRepresentation();
            dataSet.WriteXmlSchema(fileName);
            return dataSet;
        }
    }
}
