/*
 * Base for property validation rules. It holds a property name and an error message, and lets
 * subclasses read that property's value by reflection for their Validate check.
 */
using System;
using System.Reflection;

namespace BusinessObjects.BusinessRules
{
    public abstract class BusinessRule
    {
        private string propertyName = string.Empty;
        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }
        private string errorMessage = string.Empty;
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }
        public BusinessRule(string propertyName)
        {
            this.PropertyName = propertyName;
            // The message text comes from MultiLang with a German fallback; {0} is replaced by the
            // property name.
            this.ErrorMessage = String.Format(MultiLang.ml.ml_string(3, "{0} ist nicht gültig"), propertyName);
        }
        public BusinessRule(string propertyName, string errorMessage)
            : this(propertyName)
        {
            // Runs after the chained constructor, so this message replaces the default one.
            this.ErrorMessage = errorMessage;
        }
        protected object GetPropertyValue(BusinessObject businessObject)
        {
            // GetProperty returns null when no public property has this name, and the GetValue
            // call then throws NullReferenceException.
            object propertyValue = businessObject.GetType()
                .GetProperty(this.PropertyName).GetValue(businessObject, null);
            return propertyValue;
        }
        public abstract bool Validate(BusinessObject businessObject);
    }
}
