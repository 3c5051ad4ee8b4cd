/*
 * Rule that checks the length of the named property's value, as text, against an inclusive range.
 */
namespace BusinessObjects.BusinessRules
{
    public class ValidateLength : BusinessRule
    {
        private int mMin;

        private int mMax;
 
        public ValidateLength(string propertyName, int min, int max) : base(propertyName)
        {
            mMin = min;
            mMax = max;
            ErrorMessage = string.Format(MultiLang.ml.ml_string(5, "{0} muss zwischen {1} und {2} Zeichen lang sein."), propertyName, mMin, mMax);
        }

        /// <summary>
        /// Chains to the other constructor, then overwrites its default message.
        /// </summary>
        public ValidateLength(string propertyName, string errorMessage, int min, int max)
            : this(propertyName,min,max)
        {
            ErrorMessage = errorMessage;
        }

        public override bool Validate(BusinessObject businessObject)
        {
            int length = GetPropertyValue(businessObject).ToString().Length;

            // With min 1 and max 10, lengths 0 and 11 fail while 1 and 10 pass.
            if (length < mMin)
                return false;
            else if (length > mMax)
                return false;
            else
                return true;
        }
    }
}
