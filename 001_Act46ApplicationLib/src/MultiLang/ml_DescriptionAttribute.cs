/*
 * Makes a DescriptionAttribute whose text is whatever ml.ml_string returns for the given ID and
 * text.
 */
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using MultiLang;

namespace MultiLang {
    public class ml_DescriptionAttribute : DescriptionAttribute {
        public ml_DescriptionAttribute( int StringID, string Text ) : base( ml.ml_string( StringID, Text ) ) { }
    }
}
