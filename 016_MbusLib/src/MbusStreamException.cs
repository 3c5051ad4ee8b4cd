/*
 * Exception types raised while reading or checking M-Bus data. Each builds its message by passing
 * a numeric text id and a German default text to MultiLang.ml.ml_string. The types that carry a
 * parameter insert it into the {0} placeholder with string.Format. The header, footer and data
 * information block throw MbusStreamTooSmall, MbusStreamEofFound, MbusWrongItemFormatHeaderId,
 * MbusWrongItemFormatLength, MbusWrongChecksum, MbusWrongItemFormatEndChunk and
 * MbusWrongItemSequence.
 */
using System;

namespace MbusLib
{
    /// <summary>
    /// Thrown by the header and footer before any byte is read, when the bytes left after the
    /// current position cannot hold their fixed struct.
    /// </summary>
    public class MbusStreamTooSmall : Exception
    {
        public MbusStreamTooSmall()
            : base(MultiLang.ml.ml_string(1, "Der M-Bus-Stream ist kleiner als erwartet.") /* norm */) { }
    }

    /// <summary>
    /// Thrown when a byte read reaches the end of the stream part-way through an item, including
    /// cases where no size check was made first.
    /// </summary>
    public class MbusStreamEofFound : Exception
    {
        public MbusStreamEofFound()
            : base(MultiLang.ml.ml_string(153, "Beim Einlesen des M-Bus-Streams wurde das Ende erreicht.") /* norm */) { }
    }

    public class MbusDataSizeTooBig : Exception
    {
        public MbusDataSizeTooBig()
            : base(MultiLang.ml.ml_string(2, "Der M-Bus-Stream ist zu lang. Maximal erlaubte Zeichen: 234 Bytes.") /* norm */) { }
    }

    public class MbusWrongDataSize : Exception
    {
        /// <summary>
        /// The given size is formatted into the message, so callers pass the offending value.
        /// </summary>
        public MbusWrongDataSize(Int32 dataSize)
            : base(string.Format(MultiLang.ml.ml_string(154, "Die Größe des M-Bus-Streams {0} ist falsch. Fehlerhafte Daten oder möglicher Programm-Fehler."), dataSize) /* norm */) { }
    }

    public class MbusWrongItemFormatHeaderId : Exception
    {
        public MbusWrongItemFormatHeaderId()
            : base(MultiLang.ml.ml_string(4, "M-Bus-Stream enthält ungültige Daten. Mbus-Header muss 0x68 .. 0x68 sein.") /* norm */) { }
    }

    public class MbusWrongItemFormatLengthTooSmall : Exception
    {
        public MbusWrongItemFormatLengthTooSmall()
            : base(MultiLang.ml.ml_string(3, "M-Bus-Stream enthält ungültige Daten. Die Datenlänge ist zu klein.") /* norm */) { }
    }

    public class MbusWrongItemFormatLength : Exception
    {
        public MbusWrongItemFormatLength()
            : base(MultiLang.ml.ml_string(6, "M-Bus-Stream enthält ungültige Daten. Die Datenlängenangaben stimmen nicht überein.") /* norm */) { }
    }

    public class MbusWrongItemFormatEndChunk : Exception
    {
        public MbusWrongItemFormatEndChunk()
            : base(MultiLang.ml.ml_string(7, "M-Bus-Stream enthält ungültige Daten. Der Datenstrom muss mit 0x16 abschließen.") /* norm */) { }
    }

    /// <summary>
    /// Thrown by the data information block when an eleventh DIFE byte follows.
    /// </summary>
    public class MbusWrongItemSequence : Exception
    {
        public MbusWrongItemSequence()
            : base(MultiLang.ml.ml_string(8, "M-Bus Telegramm hat falsche Element-Sequenz. ") /* norm */) { }
    }

    public class MbusWrongChecksum : Exception
    {
        public MbusWrongChecksum()
            : base(MultiLang.ml.ml_string(9, "M-Bus-Stream enthält ungültige Daten. Prüfsumme stimmt nicht überein.") /* norm */) { }
    }

    public class MbusDataReadError : Exception
    {
        public MbusDataReadError()
            : base(MultiLang.ml.ml_string(10, "Die Datenlänge kann aus dem M-Bus-Telegramm nicht ausgelesen werden.") /* norm */) { }
    }

    public class MbusDateValueOutsideRange : Exception
    {
        public MbusDateValueOutsideRange()
            : base(MultiLang.ml.ml_string(11, "Ein falscher Wert für das Datum wurde entdeckt. Überprüfen Sie Tag, Monat, Jahr. ") /* norm */) { }
    }

    public class MbusTimeValueOutsideRange : Exception
    {
        public MbusTimeValueOutsideRange()
            : base(MultiLang.ml.ml_string(12, "Ein falscher Wert für die Zeit wurde entdeckt. Überprüfen Sie Stunde, Minute, Sekunde. ") /* norm */) { }
    }

    public class MbusDateIntervalWrong : Exception
    {
        public MbusDateIntervalWrong()
            : base(MultiLang.ml.ml_string(13, "Ein falscher Wert für ein Datumsintervall wurde entdeckt. Nur ein Datum / Zeit-Intervall möglich. ") /* norm */) { }
    }

    public class MbusTelegramIsNotImplemented : Exception
    {
        /// <summary>
        /// The CI field value is formatted into the message.
        /// </summary>
        public MbusTelegramIsNotImplemented(Int32 ciField)
            : base(string.Format(MultiLang.ml.ml_string(14, "M-Bus Telegramm {0} ist jetzt nicht umgesetzt. "), ciField) /* norm */) { }
    }

    public class MbusStreamNotSupportSeek : Exception
    {
        public MbusStreamNotSupportSeek()
            : base(MultiLang.ml.ml_string(155, "M-Bus-Datenstrom nicht unterstützt 'Seek to Position'-Funktion. ") /* norm */) { }
    }

    public class MbusWrongStreamPositionForChecksumCalculation : Exception
    {
        /// <summary>
        /// Takes the position as Int64, the type of stream positions.
        /// </summary>
        public MbusWrongStreamPositionForChecksumCalculation(Int64 pos)
            : base(string.Format(MultiLang.ml.ml_string(156, "M-Bus-Stream - Falsche Position ({0}) Für die Kontrollsumme-Berechnung."), pos) /* norm */) { }

    }

    public class MbusNotEqualDecimalPlaces : Exception
    {
        public MbusNotEqualDecimalPlaces()
            : base(MultiLang.ml.ml_string(167, "M-Bus data stream - At this time we can add 2 values with the same decimal places.") /* norm */) { }
    }
}
