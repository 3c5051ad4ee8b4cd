/*
 * Reflection helpers that compare two objects by the string form of their public properties, with
 * null read as an empty string.
 */
using System.Linq;
using System.Reflection;

namespace Act46WpfApplication.Utility
{
    public static class CompareObjectProp
    {
        public static string ToStringNullSafe(this object obj_)
        {
            return null != obj_ ? obj_.ToString() : string.Empty;
        }

        public static bool Compare<T>(T obja_, T objb_, params string[] ignore_)
        {
            PropertyInfo[] propsA = obja_.GetType().GetProperties();

            PropertyInfo[] propsB = objb_.GetType().GetProperties();

            // Properties are paired by index, with the count taken from the first object, so both
            // need the same runtime type for pairs to line up.
            int pc = propsA.Length;
            for (var i = 0; i < pc; i++)
            {
                // Compares ToString results, so values with equal text match even if their types
                // differ.
                var objA = propsA[i].GetValue(obja_, null).ToStringNullSafe();
                var objB = propsB[i].GetValue(objb_, null).ToStringNullSafe();
                if (objA != objB)
                {
                    // A differing property fails the comparison unless its name is listed in
                    // ignore_.
                    if (ignore_.All(x_ => x_ != propsA[i].Name))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
