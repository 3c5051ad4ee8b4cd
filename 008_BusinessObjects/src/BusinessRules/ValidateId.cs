/*
 * Rule that passes only when the named property's value, turned to text, parses as a non-negative
 * Int32.
 */
using System;

namespace BusinessObjects.BusinessRules
{
    public class ValidateId : BusinessRule
    {
        public ValidateId(string propertyName)
            : base(propertyName)
        {            
            ErrorMessage = string.Format(MultiLang.ml.ml_string(4, "{0} ist ein ungültiger Identifier"), propertyName);
        }

        public ValidateId(string propertyName, string errorMessage)
            : base(propertyName)
        {
            ErrorMessage = errorMessage;
        }

        public override bool Validate(BusinessObject businessObject)
        {
            try
            {
                // Any failure here, such as text like "abc" or a number beyond Int32 range, is
                // caught below and counts as invalid. "0" passes and "-1" fails.
                int id = Int32.Parse(GetPropertyValue(businessObject).ToString());

                if (id >= 0)
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }

            
        }
    }
}
