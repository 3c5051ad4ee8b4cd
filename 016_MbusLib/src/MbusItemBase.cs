/*
 * Base for the M-Bus items. It holds a bit-flag state word and defines the numeric item ids, frame
 * ids and control codes that subclasses return from ItemId or compare against. The header and
 * footer Parse and Write methods clear STATE_WAS_READ or STATE_WAS_WRITE at the start and set the
 * flag again only at the end, so a flag that is still set means the last run completed. Subclasses
 * supply Valid and ItemId.
 */
using System;

namespace MbusLib
{
    public abstract class MbusItemBase : IMbusItemBase
    {
        #region Statics

        // http://m-bus.com/content/application-layer - Applications — Content of CI-field

        public const Int32 STATE_WAS_READ = 0x01;
        public const Int32 STATE_WAS_WRITE = 0x02;
        public const Int32 INVALID_STATE = 0x08;
        
        public const Int32 INTERNAL = 0x0100;
        public const Int32 ADDITIONAL = 0x0200;

        public const Int32 MBUS_NO_COMMAND = -1;
        
        //Build-in command have value < 0xFF
        public const Int32 MBUS_READ_TIMEOUT = -3;

        /// <summary>
        /// Item ids run from 0x101 to 0x118 and are what the ItemId overrides return.
        /// </summary>
        public const Int32 MBUS_DATACONTAINER = 0x0100 + 1;
        public const Int32 MBUS_DATA_HEADER = 0x0100 + 2;
        public const Int32 MBUS_TELEGRAM = 0x0100 + 3;
        public const Int32 MBUS_HEADER = 0x0100 + 4;
        public const Int32 MBUS_FOOTER = 0x0100 + 5;
        public const Int32 MBUS_VIB = 0x0100 + 6;
        public const Int32 MBUS_DIB = 0x0100 + 7;
        public const Int32 MBUS_WBDS_DRB = 0x0100 + 8;
        public const Int32 MBUS_WBDS_VIF = 0x0100 + 9;

        public const Int32 MBUS_SINGLE_CHAR = 0x0100 + 10;
        public const Int32 MBUS_SHORT_FRAME = 0x0100 + 11;
        public const Int32 MBUS_CONTROL_FRAME = 0x0100 + 12;
        public const Int32 MBUS_LONG_FRAME = 0x0100 + 13;

        public const Int32 MBUS_USER_DATA50W = 0x100 + 20;
        public const Int32 MBUS_USER_DATA70R = 0x100 + 21;
        public const Int32 MBUS_USER_DATA71R = 0x100 + 22;
        public const Int32 MBUS_USER_DATA72R = 0x100 + 23;
        public const Int32 MBUS_USER_DATA72W = 0x100 + 24;
        

        /// <summary>
        /// Frame control codes; the two values above 0xFF, 0x250 and 0x271, share their low byte
        /// with 0x50 and 0x71.
        /// </summary>
        public const Int32 MBUS_CNF_ACK = 0x00;
        public const Int32 MBUS_CNF_NACK = 0x01;
        public const Int32 MBUS_RSP_UD = 0x08;
        public const Int32 MBUS_SND_NKE = 0x40;
        public const Int32 MBUS_SND_UD_APR = 0x50;
        public const Int32 MBUS_SND_UD_APS = 0x250;
        public const Int32 MBUS_REQ_UD1 = 0x5A;
        public const Int32 MBUS_REQ_UD2 = 0x5B;
        public const Int32 MBUS_RSP_UD_RAE = 0x70;
        public const Int32 MBUS_RSP_UD_SHORT = 0x71;
        public const Int32 MBUS_RSP_UD_RAS = 0x271;
        public const Int32 MBUS_RSP_UD_VDR = 0x72;
        public const Int32 MBUS_CNF_E5 = 0xE5;

        #endregion

        #region Member

        /// <summary>
        /// Combination of the STATE_ and INVALID_STATE flags; starts with no flag set.
        /// </summary>
        Int32 state = 0;
        #endregion

        #region Konstruktor

        public MbusItemBase()
        {
        }

        #endregion

        #region Interface

        public abstract bool Valid { get; }

        public abstract Int32 ItemId { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Zustand des Objektes generell ändern.
        /// </summary>
        /// <param name="stateIn"></param>
        /// <param name="set"></param>
        public void SetState(Int32 stateIn, bool set)
        {
            if (set == true)
            {
                // OR adds the given bits without touching the others; the AND with the complement
                // below removes only the given bits.
                this.state |= stateIn;
            }
            else
            {
                this.state &= ~stateIn;
            }
        }

        /// <summary>
        /// Zustand des Objektes generell prüfen.
        /// </summary>
        /// <param name="checkState"></param>
        /// <returns></returns>
        public bool IsState(Int32 checkState)
        {
            // True only when every bit of checkState is set, so passing several flags tests them
            // all; passing 0 always gives true.
            return ((this.state & checkState) == checkState);
        }

        /// <summary>
        /// SetValid(false) sets INVALID_STATE and SetValid(true) clears it, so
        /// IsState(INVALID_STATE) means the item was marked invalid.
        /// </summary>
        public void SetValid(bool set)
        {
            // Ein & mit dem invertierten Wert setzt den Fehler zurück
            SetState(INVALID_STATE, !set);
        }


        #endregion
    }
}
