using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Security;

namespace Infragistics.Win.UltraWinExplorerBar.Serialization
{
	/// <summary>
	/// This class can be used to provide custom deserialization for types
	/// serialized/deserialized to an IFormatter via the IFormatter.Binder
	/// property. This custom binder can allow for the updating of Infragistics
	/// assembly and version numbers in order to allow types serialized with
	/// previous versions of Infragistics assemblies to be deserialized with a 
	/// new version.
	/// </summary>
	/// <remarks>
	/// The code in this class should be modified if there are any name changes 
	/// to the classes serialized by Infragistics, as this class is needed to 
	/// support version updates.
	/// </remarks>
	public class Binder : Infragistics.Win.Serialization.Binder
	{
		/// <summary>
		/// Controls the binding of a serialized object to a type.
		/// </summary>
		/// <param name="assemblyName">Specifies the assembly name of the serialized object.</param>
		/// <param name="typeName">Specifies the type name of the serialized object.</param>
		/// <returns>The type of the object the formatter creates a new instance of.</returns>
		/// <remarks>
		///	The Binder can be used to update the version or assembly names that an Infragistics
		///	assembly will look for.
		/// </remarks>
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			// check to see if the assembly name is something we care about.
			if (assemblyName == null || !assemblyName.StartsWith("Infragistics.Win.UltraWinExplorerBar"))
				return base.BindToType(assemblyName, typeName);

			// Stays null unless the redirected lookup below finds the type.
			System.Type t = null;

			// In Medium trust we need to bind to the local assembly to make things work.
			// 

			try
			{
				// Any explorer-bar type would do here; it only serves to reach the assembly this
				// code is running from.
				Type localType = typeof( UltraExplorerBar );

				// We need to do this because if the assembly name is the same but types changed,
				// the deserialization fails. Setting it to the local assembly name in such cases
				// fixes this problem.
				//
				assemblyName = localType.Assembly.FullName;
			}
			catch ( SecurityException )
			{
				// Use the default BinderAssemblyName.
				//
				assemblyName = AssemblyRef.BinderAssemblyName;
			}

			// Type.GetType takes an assembly-qualified name, type first, for example "Some.Type,
			// Some.Assembly, Version=..."; it returns null rather than throwing when the type
			// cannot be found.
			t = System.Type.GetType( string.Format("{0}, {1}", typeName, assemblyName) );

			// On failure the base binder is given the redirected assembly name, not the stored
			// one.
			if (t == null)
				return base.BindToType(assemblyName, typeName);
			else
				return t;		
		}
	}
}
