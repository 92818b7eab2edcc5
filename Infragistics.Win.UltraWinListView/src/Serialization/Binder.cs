namespace Infragistics.Win.UltraWinListView.Serialization
{
    using System;
    using System.Security.Permissions;

	/// <summary>
	/// Custom Binder implementation that manages binding within the UltraListView (and derived) namespaces and subnamespaces.
	/// </summary>
	public class Binder : Infragistics.Win.Serialization.Binder
	{
		/// <summary>
		/// Returns the type of a serialized object, bound to the currently loaded assembly.
		/// </summary>
		/// <param name="assemblyName">Assembly name of the serialized object.</param>
		/// <param name="typeName">Type name with namespace of the serialized object.</param>
		/// <returns>The type resolved against the current assembly, or the base binder's result.</returns>
		[SecurityPermission(SecurityAction.Demand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		public override Type BindToType(string assemblyName, string typeName)
		{
			// Only names starting with the list-view namespace are redirected; a null name or any
			// other assembly goes to the general binder unchanged.
			if (assemblyName == null || assemblyName.StartsWith("Infragistics.Win.UltraWinListView") == false)
				return base.BindToType(assemblyName, typeName);

			Type type = null;

			try
			{
				// Rebinding to the loaded assembly lets data saved by another build of the library
				// load against the one installed now.
				assemblyName = typeof(UltraListView).Assembly.FullName;
			}
			catch
			{
				assemblyName = AssemblyRef.BinderAssemblyName;
			}

			type = Type.GetType(System.String.Format("{0}, {1}", typeName, assemblyName));

			// When the type is missing from the current assembly, the general binder gets the
			// rewritten assembly name, not the stored one.
			if (type == null)
				return base.BindToType(assemblyName, typeName);

			return type;
		}		
	}
}
