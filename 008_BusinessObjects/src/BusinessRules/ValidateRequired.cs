/*
 * Rule that passes when the named property's value, turned to text, is not empty. Any exception
 * while reading or converting the value counts as a failure.
 */
using System;

namespace BusinessObjects.BusinessRules
{
    using System;

    public class ValidateRequired : BusinessRule
    {
        public ValidateRequired(string propertyName)
            : base(propertyName)
        {            
            ErrorMessage = string.Format(MultiLang.ml.ml_string(6, "{0} ist ein Pflichtfeld"), propertyName);
        }

        public ValidateRequired(string propertyName, string errorMessage)
            : base(propertyName)
        {
            ErrorMessage = errorMessage;
        }

        public override bool Validate(BusinessObject businessObject)
        {
            try
            {
                string propertyValue = GetPropertyValue(businessObject).ToString();
                // Only the length is tested, so a single space passes while an empty string fails.
                if (propertyValue.Length > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
