/*
 * Declares an empty marker attribute that carries no data and can be placed on methods,
 * parameters, properties, delegates, fields and events.
 */
using System;

namespace Act46ApplicationLib.Base
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
