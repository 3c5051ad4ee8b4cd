/*
 * Contract for a state with a boolean test plus separate then and else conditions.
 */
#region using;
using System.Diagnostics.Contracts;
#endregion using;

namespace StateMaschine
{
    public interface IIfState
    {
        bool IfExpression();

        Condition IfThenCondition { get; set; }

        Condition IfElseCondition { get; set; }
    }
}
