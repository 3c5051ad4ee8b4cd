/*
 * A single-character acknowledgement frame: 0xE5 is both the byte passed to the base and the
 * ItemId, and ToString gives CNF_E5.
 */
namespace MbusLib {
    public class MbusCnfE5 : MbusSingleChar {
        /// <summary>
        /// datatype for MBUS_CNF_E5
        /// </summary>
        public MbusCnfE5() : base(0xE5) {
            
        }

        public override int ItemId {
            get { return 0xE5; }
        }

        public override string ToString() {
            return "CNF_E5";
        }
    }
}
