/*
 * Serves AHW records as a load source and save target through the ISave and ILoad interfaces.
 * Loading fetches all AHW records from the model into a cache and walks it with a position cursor;
 * each Load copies the next record into the shared AhwPlantMobDataModel, raises OnLoadRow with it,
 * and advances. Saving goes the other way, building a new AhwModel from the view's current values
 * and adding it to the model when its id is 0. A load pass is InitLoad, repeated Load until it
 * returns null, then CloseLoad.
 */
using System;
using System.Collections.Generic;
using Act46FormsModel;
using Act46FormsModel.BusinessObjects;
using Act46FormsView;
using ACT46Lib;

// ReSharper disable once CheckNamespace
namespace Act46ApplicationLib.ImportExport
{
    public class AhwImportExportModel : CommonTools.ISave, CommonTools.ILoad
    {
        /// <summary>
        /// Carries the record being loaded to OnLoadRow handlers, which may change its fields
        /// before Load returns it.
        /// </summary>
        public class AhwEventArgs : EventArgs
        {
            private readonly AhwModel _dataRow;

            public AhwEventArgs(AhwModel dataRow_)
            {
                _dataRow = dataRow_;
            }

            public AhwModel DataRow
            {
                get { return _dataRow; }
            }
        }

        private readonly Model _model;
        private AhwModel _current;
        private int _currentPosition;
        private IList<AhwModel> _loadCache;
        /// <summary>
        /// Shared field set: Load writes into it and Save reads from it, so the caller fills it
        /// before calling Save.
        /// </summary>
        private AhwPlantMobDataModel _view;
        public event EventHandler<EventArgs> OnLoadRow;

        public AhwImportExportModel(Model model_, AhwPlantMobDataModel view_)
        {
            _model = model_;
            _view = view_;
        }

        /// <summary>
        /// Returns 2 after adding a record whose AHW_ID is 0, otherwise 0 without storing anything.
        /// The fourth constructor argument is always the fixed text "Testliste".
        /// </summary>
        int CommonTools.ISave.Save()
        {
            var ahw = new AhwModel(_view.AHW_ID_Ahw,
                                   _view.AHW_FILE_NAME_IDX,
                                   _view.AHW_FILE_NAME,
                                   "Testliste",
                                   _view.NUNR,
                                   _view.TITEL,
                                   _view.NAME,
                                   _view.STRASSE,
                                   _view.ORT,
                                   _view.TELEFON,
                                   _view.LAGE,
                                   _view.RAUM,
                                   _view.GERAETNR,
                                   _view.LFDNR,
                                   _view.GERAETART,
                                   _view.ABL_VJ,
                                   _view.SCHAETZKZ,
                                   _view.FAKTOR,
                                   _view.VNAM,
                                   _view.ABL_TAG,
                                   _view.ABL_BEG,
                                   _view.ABL_END,
                                   _view.ANK_DAT,
                                   _view.GA_1,
                                   _view.N_MEMO,
                                   _view.G_MEMO,
                                   _view.ABL_ART,
                                   _view.GER_NR11,
                                   _view.G_TYP,
                                   _view.ABR_ID,
                                   _view.ABL_WERT,
                                   _view.VBR_WERT,
                                   _view.AUSBAU_DAT,
                                   _view.AUSBAU_STA,
                                   _view.EINBAU_DAT,
                                   _view.EINBAU_STA,
                                   _view.GueltigAhw,
                                   _view.EmpfangenAhw);

            if(ahw.AHW_ID == 0)
            {
                _model.AddAhwData(ahw);
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Both parameters are ignored; every call refetches all AHW records and rewinds the
        /// cursor.
        /// </summary>
        public void InitLoad(int loadType_, int reportId_)
        {
            _loadCache = _model.GetAhwDaten();
            ReInitLoad();
        }

        public void CloseLoad()
        {
            // After this, Load returns null until InitLoad fills the cache again.
            _loadCache = null;
            _current = null;
        }

        /// <summary>
        /// Rewinds without refetching, so the same cached records are served again.
        /// </summary>
        public void ReInitLoad()
        {
            _currentPosition = 0;
            _current = null;
        }

        /// <summary>
        /// Returns the next cached record, or null at the end or when nothing is cached. The view
        /// copy happens before OnLoadRow, so changes handlers make to the record reach the returned
        /// object but not the view. Example: with 3 cached rows, the first three calls return rows
        /// 0, 1 and 2, and the fourth returns null without moving the cursor.
        /// </summary>
        public object Load()
        {
            _current = null;
            if(_loadCache != null && _currentPosition < _loadCache.Count)
            {
                _current = _loadCache[_currentPosition];
                StoreToView(_current);
                var ev = new AhwEventArgs(_current);
                InvokeOnLoadRow(ev);
                _currentPosition++;
            }
            return _current;
        }

        /// <summary>
        /// Copies each AHW field into the view, with Gueltig and Empfangen going to GueltigAhw and
        /// EmpfangenAhw; a null record leaves the view as it was.
        /// </summary>
        protected void StoreToView(AhwModel ahwModel_)
        {
            if(ahwModel_ != null) {
                _view.AHW_FILE_NAME_IDX = ahwModel_.FILE_NAME_IDX;
                _view.AHW_FILE_NAME = ahwModel_.FILE_NAME;
                _view.NUNR = ahwModel_.NUNR;
                _view.TITEL = ahwModel_.TITEL;
                _view.NAME = ahwModel_.NAME;
                _view.STRASSE = ahwModel_.STRASSE;
                _view.ORT = ahwModel_.ORT;
                _view.TELEFON = ahwModel_.TELEFON;
                _view.LAGE = ahwModel_.LAGE;
                _view.RAUM = ahwModel_.RAUM;
                _view.GERAETNR = ahwModel_.GERAETNR;
                _view.LFDNR = ahwModel_.LFDNR;
                _view.GERAETART = ahwModel_.GERAETART;
                _view.ABL_VJ = ahwModel_.ABL_VJ;
                _view.SCHAETZKZ = ahwModel_.SCHAETZKZ;
                _view.FAKTOR = ahwModel_.FAKTOR;
                _view.VNAM = ahwModel_.VNAM;
                _view.ABL_TAG = ahwModel_.ABL_TAG;
                _view.ABL_BEG = ahwModel_.ABL_BEG;
                _view.ABL_END = ahwModel_.ABL_END;
                _view.ANK_DAT = ahwModel_.ANK_DAT;
                _view.GA_1 = ahwModel_.GA_1;
                _view.N_MEMO = ahwModel_.N_MEMO;
                _view.G_MEMO = ahwModel_.G_MEMO;
                _view.ABL_ART = ahwModel_.ABL_ART;
                _view.GER_NR11 = ahwModel_.GER_NR11;
                _view.G_TYP = ahwModel_.G_TYP;
                _view.ABR_ID = ahwModel_.ABR_ID;
                _view.ABL_WERT = ahwModel_.ABL_WERT;
                _view.VBR_WERT = ahwModel_.VBR_WERT;
                _view.AUSBAU_DAT = ahwModel_.AUSBAU_DAT;
                _view.AUSBAU_STA = ahwModel_.AUSBAU_STA;
                _view.EINBAU_DAT = ahwModel_.EINBAU_DAT;
                _view.EINBAU_STA = ahwModel_.EINBAU_STA;
                _view.GueltigAhw = ahwModel_.Gueltig;
                _view.EmpfangenAhw = ahwModel_.Empfangen;
            }
        }

        private void InvokeOnLoadRow(EventArgs e_)
        {
            EventHandler<EventArgs> handler = OnLoadRow;
            if(handler != null) {
                handler(this, e_);
            }
        }

        /// <summary>
        /// The record returned by the last Load, or null after the end, ReInitLoad or CloseLoad.
        /// </summary>
        public object Current
        {
            get { return _current; }
        }
    }
}
