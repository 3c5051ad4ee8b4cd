using System;

namespace CommonTools.Threading
{
    /// <summary>
    /// Базовый класс идентификатора от которого можно наследоваться
    /// для реализации других классов идентификаторов
    /// </summary>
    public class IdentObject : Cloneable
    {
        public IdentObject(Enum id)
        {
            this.id = id; 
        }

        protected IdentObject()
        {}

        public override string ToString()
        {
            return String.Format("{0}({1})", id, this.GetHashCode());
        }

        public Enum Id
        {
            get
            {
                return id;
            }
        }

        readonly private Enum id;
    }
}
