/*
 * Factory delegate that turns a requesting class type into its logger.
 */
using System;

namespace ACT46Lib.Logging
{
    public delegate ILog LogProvider(Type classType_);
}
