/*
 * Base class that keeps a per-object list of rules and, on Validate, runs each rule against the
 * object and appends the messages of failed rules.
 */
using System.Collections.Generic;

namespace BusinessObjects
{
  public abstract class BusinessObject
  {
    private IList<BusinessRules.BusinessRule> mBusinessRules =
                                new List<BusinessRules.BusinessRule>();
    private IList<string> mValidierungsFehler = new List<string>();

    public IList<string> GetValidationErrors
    {
        get { return mValidierungsFehler; }
    }

    protected void AddRule(BusinessRules.BusinessRule rule)
    {
      mBusinessRules.Add(rule);
    }

    /// <summary>
    /// Runs every rule in the order it was added, without stopping at the first failure, and
    /// returns true when there are no rules. The message list is cleared at the start of each call,
    /// so it holds only the messages of the latest run.
    /// </summary>
    public bool Validate()
    {
      mValidierungsFehler.Clear();
      bool valid = true;

      foreach (BusinessRules.BusinessRule rule in mBusinessRules)
      {
        if (!rule.Validate(this))
        {
          valid = false;
          mValidierungsFehler.Add(rule.ErrorMessage);
        }
      }
      return valid;
    }
  }
}
