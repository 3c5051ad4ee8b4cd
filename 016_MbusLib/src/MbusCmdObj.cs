/*
 * Keeps one reading's name and object id along with its current and previous MbusValue; every new
 * value pushes the old current value into the previous slot. SetAndCheckMember stores a new value
 * and then compares the two slots. If the current value has the Date, DateTime or Time id, and the
 * previous one is an ErrorFlag or passes IsValueSmokeCounter, the current value's id is rewritten
 * in place. SetCurrentObjectId does the rewrite by picking the runtime type of the current value.
 */
using System;

namespace MbusLib {
    /// <summary>
    /// Mbus command object
    /// </summary>
    public class MbusCmdObj {
        
        /// <summary>
        /// ref to current mbus command object
        /// </summary>
        private MbusCmdObj _currMbusCmdObj = null;

        /// <summary>
        /// ref to previous mbus command object
        /// </summary>
        private MbusCmdObj _prevMbusCmdObj = null;

        /// <summary>
        /// default constructor with name for object 
        /// and id of object type
        /// </summary>
        /// <param name="name_"></param>
        /// <param name="id_"></param>
        public MbusCmdObj( string name_, MbusConst.EOBJECT_ID id_, ref MbusValue mbusValue_ ) {
            // A null or empty name throws before any state is set, so a half-built object is never
            // returned.
            if (string.IsNullOrEmpty(name_)) {
                throw new ArgumentException("Argument is null or empty", "name_");
            }

            // This rejects ids cast from numbers that match no member; Default (uint.MaxValue) is
            // a defined member and therefore passes.
            if (!Enum.IsDefined(typeof(MbusConst.EOBJECT_ID),id_)) {
                throw new ArgumentOutOfRangeException("id_"); 
            }

            // Name and Id come from the arguments rather than from mbusValue_, so they can differ
            // from mbusValue_.Name and mbusValue_.Id; a null mbusValue_ is accepted here and
            // stored as the current value.
            SetMember( name_, id_, ref mbusValue_ );
        }

        /// <summary>
        /// constructor for mbus command object with 
        /// given mbus value
        /// </summary>
        /// <param name="mbusValue_">ref to mbus command value</param>
        public MbusCmdObj( ref MbusValue mbusValue_ ) {
            // Name and Id are read from mbusValue_ itself, so a null mbusValue_ throws
            // NullReferenceException inside SetMember.
            SetMember( ref mbusValue_ );
        }
        
        /// <summary>
        /// set and get mbus value of this command object
        /// </summary>
        public MbusValue CurrentMbusValue { get; set; }

        /// <summary>
        /// set and get old mbus value for this command object
        /// </summary>
        public MbusValue PrevoiusMbusValue { get; set; }

        /// <summary>
        /// name of command object
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// id of command object
        /// </summary>
        public MbusConst.EOBJECT_ID Id { get; set; }
        
        /// <summary>
        /// get current mbus command object
        /// </summary>
        /// <returns></returns>
        public MbusCmdObj GetCurrCmdObj() {
            // Both constructors call SetMember, which sets this field to the object itself, so
            // after construction this returns this rather than null.
            MbusCmdObj cmdObj = _currMbusCmdObj;
            return cmdObj;
        }

        /// <summary>
        /// get previous mbus command object
        /// </summary>
        /// <returns></returns>
        public MbusCmdObj GetPrevCmdObj() {
            // Null after the first SetMember; from the second call on it also holds this, because
            // _currMbusCmdObj was already this when it was copied.
            MbusCmdObj cmdObj = _prevMbusCmdObj;
            return cmdObj;
        }

        /// <summary>
        /// set member and check changes differently
        /// </summary>
        /// <param name="mbusValue_"></param>
        public void SetAndCheckMember( ref MbusValue mbusValue_ ) {
            // The order matters: SetMember must first move the old value into PrevoiusMbusValue,
            // because CheckMbusValues compares that value with the new current one.
            SetMember(ref mbusValue_);
            CheckMbusValues();
        }

        /// <summary>
        /// test the current object, if its a date object
        /// </summary>
        /// <returns>true = current object is date ; false = no date</returns>
        private bool IsCurrObjEqDate() {
            // The variable is named prevMbusValue but reads CurrentMbusValue; Time is accepted
            // too, so a time value can also be relabelled.
            MbusValue prevMbusValue = this.CurrentMbusValue;
            if (prevMbusValue != null) {
                switch (prevMbusValue.Id) {
                    case MbusConst.EOBJECT_ID.Date:
                    case MbusConst.EOBJECT_ID.DateTime:
                    case MbusConst.EOBJECT_ID.Time:
                        return true;
                    default:
                        break;
                }
            }
            // no date
            return false;
        }
        
        /// <summary>
        /// set and get cmd object
        /// </summary>
        /// <param name="mbusValue_"></param>
        private void SetMember( ref MbusValue mbusValue_ ) {
            // The previous slot is copied before the current slot is overwritten; reversing the
            // two steps would leave both holding the new value.
            this.Name = mbusValue_.Name;
            this.Id = mbusValue_.Id;
            this.PrevoiusMbusValue = this.CurrentMbusValue;
            this.CurrentMbusValue = mbusValue_;
            this._prevMbusCmdObj = _currMbusCmdObj;
            this._currMbusCmdObj = this;
        }
        
        /// <summary>
        /// set and get cmd object
        /// </summary>
        /// <param name="name_"></param>
        /// <param name="id_"></param>
        /// <param name="mbusValue_"></param>
        private void SetMember( string name_, MbusConst.EOBJECT_ID id_, ref MbusValue mbusValue_ ) {
            this.Name = name_;
            this.Id = id_;
            this.PrevoiusMbusValue = this.CurrentMbusValue;
            this.CurrentMbusValue = mbusValue_;
            this._prevMbusCmdObj = _currMbusCmdObj;
            this._currMbusCmdObj = this;
        }

        /// <summary>
        /// chech values of mbus tileds
        /// </summary>
        private void CheckMbusValues() {
            // Example: the previous value has RWMAlertCounter and the new one has Date, so both
            // conditions hold, the switch picks RWMAletCounterDate and the date value takes that
            // id. A previous value such as EnergyWhx fails the counter test and nothing changes.
            MbusValue prevMbusValue = PrevoiusMbusValue;
            if ((prevMbusValue != null)
                && (IsCurrObjEqDate())) {
                
                // check prev mbus value for counters
                if (MbusTelegramUserData72ReadStream.IsValueSmokeCounter(prevMbusValue)
                    || (prevMbusValue.Id == MbusConst.EOBJECT_ID.ErrorFlag)) {
                    MbusValue counter = null;
                    if (prevMbusValue.Id == MbusConst.EOBJECT_ID.ErrorFlag) {
                        // An as cast gives null when the runtime type differs, and the null check
                        // below then skips the relabel.
                        counter = PrevoiusMbusValue as MbusLib.Table11.MbusValueErrorFlag;
                    } else {
                        counter = PrevoiusMbusValue as MbusValueSmokeCounter;
                    }
                    if (counter != null) {
                        // Default marks that no mapping was found; a counter id accepted by
                        // IsValueSmokeCounter but missing from the switch leaves Default, and the
                        // value is not touched.
                        MbusConst.EOBJECT_ID id = MbusConst.EOBJECT_ID.Default;
                        switch (counter.Id) {
                            case MbusConst.EOBJECT_ID.RWMDismantlementCounter:
                                id = MbusConst.EOBJECT_ID.RWMDismantleCounterDate;
                                break;
                            case MbusConst.EOBJECT_ID.RWMFunctionTestCounter:
                                id = MbusConst.EOBJECT_ID.RWMFunctenTestCounterDate;
                                break;
                            case MbusConst.EOBJECT_ID.RWMAlertCounter:
                                id = MbusConst.EOBJECT_ID.RWMAletCounterDate;
                                break;
                            case MbusConst.EOBJECT_ID.ErrorFlag:
                                id = MbusConst.EOBJECT_ID.RWMErrorDate;
                                break;
                        }

                        if (id != MbusConst.EOBJECT_ID.Default) {
                            SetCurrentObjectId(id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// set new object id current mbus value
        /// </summary>
        /// <param name="eobject_"></param>
        private void SetCurrentObjectId( MbusConst.EOBJECT_ID eobject_ ) {
            // The match is on the exact runtime type name, so a subclass with any other name falls
            // to default and keeps its id.
            Type type = this.CurrentMbusValue.GetType();
            switch( type.Name ) {
                case "MbusValueDate" :
                    MbusValueDate date = this.CurrentMbusValue as MbusValueDate;
                    if (date != null) {
                        date.SetId(eobject_);
                        Object dataValue = date.GetDataValue();
                        // Equals compares against a boxed int, so only an int -1 matches; that
                        // value is then replaced by the placeholder string.
                        if (dataValue.Equals(-1)) {
                            // no value set, 
                            date.SetDataValue("--.--.--");
                        }
                    }
                    break;
                case "MbusValueDateTime" :
                    MbusValueDateTime dateTime = this.CurrentMbusValue as MbusValueDateTime;
                    if (dateTime != null ) {
                        // Only the id changes here; the date-time data is left as it was.
                        dateTime.SetId( eobject_ );
                    }
                    break;
                default:
                    break;

            }
        }
    }
}
