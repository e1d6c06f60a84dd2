/*
 * Abstract serializable base that adds nothing to ModelRoot; its constructor only chains to
 * ModelRoot's.
 */
using System;

namespace Common
{
    [Serializable]
    public abstract class ModelBase : ModelRoot
    {
        protected ModelBase()
            : base()
        {
        }
    }
}
