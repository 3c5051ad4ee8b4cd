/*
 * Maps enum values to description texts. On first use of an enum type, the Description attributes
 * are read by reflection into a per-type dictionary keyed by the member's value as an int.
 * GetDescription reads from that cache. SetDescription adds or replaces a text for one value at
 * runtime. Both take the same lock for every cache access, so lookups and overrides from different
 * threads never see a half-built dictionary.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;

namespace Act46ApplicationLib {

    /// <summary>
    /// Enum tools.
    /// </summary>
    public static class EnumText {

        #region Private Fields

        /// <summary>
        /// The outer key is the enum type; the inner dictionary maps each member's value, unboxed
        /// to int, to its description text.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Int32, String>> Cache = new Dictionary<Type, Dictionary<Int32, String>>();
        private static readonly object                                      LockObject = new Object();

        #endregion

        #region Text Functions

        /// <summary>
        /// Retrieves the description of the specified EnumMember.
        /// </summary>
        /// <returns>
        /// <seealso langword="String" />
        /// </returns>
        /// <param name="enum_">The <see cref="Object" /> to retrieve its <see langword="String" /> value.</param>
        /// <exception cref="System.InvalidCastException"></exception>
        /// <exception cref="MissingMemberException">The EnumMember does not have the Description.</exception>
        public static String GetDescription( this Object enum_, string format_ = null, string defaultText_ = "" ) {
            Type type = enum_.GetType();

            if( !type.IsEnum ) {
                throw new InvalidCastException();
            }

            String value;

            lock( LockObject ) { // need to lock because multiple threads might access the dictionary at the same time
                Dictionary<int, string> o;

                // get enum description dictionary
                if( !Cache.TryGetValue( type, out o ) ) {
                    o = ReadDescriptions( type );
                    // The throw comes before Cache.Add, so an enum without any Description is
                    // never cached and every call scans it again and throws again.
                    if( o.Count == 0 ) {
                        throw new MissingMemberException( "Enum has no Description attributes." );
                    }

                    // store new dictionary with enum values and descriptions
                    Cache.Add( type, o );
                }
                // NOTE: cast is okay because before was checked to be enum

                if( !o.TryGetValue( (int) enum_, out value ) ) {
                    // Returning from inside the lock still releases it; the format is not applied
                    // to the default text.
                    return defaultText_; // fallback, if no description is available
                }
            }

            // Example: format_ "({0})" with description "Red" returns "(Red)".
            if( format_ == null ) {
                return value;
            } else {
                return string.Format( format_, value );
            }
        }

        /// <summary>
        /// Reads the Description attributes of an enum's members, keyed by their values.
        /// </summary>
        private static Dictionary<int, string> ReadDescriptions( Type type ) {
            Dictionary<int, string> o = new Dictionary<int, string>();

            // Public fields include the enum's instance value field as well as its
            // members; that field has no Description, so the attribute check keeps it away
            // from GetValue(null), which needs a static field.
            FieldInfo[] fields = type.GetFields();
            foreach( FieldInfo field in fields ) { // add all available descriptions to dictionary
                DescriptionAttribute[] attributes = (DescriptionAttribute[]) field.GetCustomAttributes( typeof( DescriptionAttribute ), true );
                if( attributes.Length > 0 ) {
                    // Unboxing to int requires an int-backed enum, otherwise
                    // InvalidCastException is thrown; Add throws if two described members
                    // share a value.
                    o.Add( (int) field.GetValue( null ), attributes[ 0 ].Description );
                }
            }
            return o;
        }

        /// <summary>
        /// Sets the description of the EnumMember.
        /// </summary>
        /// <param name="enum_"> The <see cref="Object" /> to set as <see langword="String" />.</param>
        /// <param name="text_"> </param>
        /// <exception cref="System.InvalidCastException"></exception>
        public static void SetDescription( this Object enum_, string text_ ) {
            Type type = enum_.GetType();

            if( !type.IsEnum ) {
                throw new InvalidCastException();
            }

            lock( LockObject ) { // need to lock because multiple threads might access the dictionary at the same time
                Dictionary<int, string> o;
                // get enum description dictionary
                if( !Cache.TryGetValue( type, out o ) ) {
                    o = ReadDescriptions( type );

                    // store new dictionary with enum values and descriptions
                    Cache.Add( type, o );
                }

                // The indexer adds a missing value or overwrites an existing one, so repeated
                // calls keep only the last text.
                o[ (int) enum_ ] = text_;
            }
        }

        #endregion
    }
}
