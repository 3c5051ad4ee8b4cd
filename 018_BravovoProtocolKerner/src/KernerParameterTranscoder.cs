using System;
using System.Collections.Generic;

namespace Bravovo.Protocol.Kerner
{
    /// <summary>
    /// The parameters a device knows, by id.
    /// </summary>
    public class KernerParameterTranscoder
    {
        private readonly Dictionary<byte, Func<KernerParameter>> _factories = new Dictionary<byte, Func<KernerParameter>>();

        public KernerParameterTranscoder(params Func<KernerParameter>[] factories_)
        {
            foreach (var factory in factories_)
            {
                _factories[factory().Id] = factory;
            }
        }

        /// <summary>
        /// A new parameter of the given id, or null if the id is not registered.
        /// </summary>
        public KernerParameter Create(byte id_)
        {
            Func<KernerParameter> factory;
            return _factories.TryGetValue(id_, out factory) ? factory() : null;
        }
    }
}
