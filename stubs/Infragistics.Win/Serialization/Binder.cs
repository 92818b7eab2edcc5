// Stand-in for the control library's base serialization binder (base assembly), written from its callers.
using System;
using System.Runtime.Serialization;

namespace Infragistics.Win.Serialization
{
    /// <summary>
    /// The general binder that the parts' binders override and fall back to: it binds a stored type
    /// to the type of that name in the named assembly, or returns null when there is none.
    /// </summary>
    public class Binder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (assemblyName == null)
                return Type.GetType(typeName);

            return Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
        }
    }
}
