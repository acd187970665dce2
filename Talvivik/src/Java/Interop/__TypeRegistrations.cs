using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Interop {
	/// <summary>
	/// Tells the runtime how to map Java class names in com/talvivik/android to managed types when
	/// wrapping objects it did not create.
	/// </summary>
	internal class __TypeRegistrations {

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Usage", "CA2243:DetectPackageMisspellings", Justification="Registration file")]
		public static void RegisterPackages ()
		{
			global::Java.Interop.TypeManager.RegisterPackages (
				new string[]{ "com/talvivik/android" },
				new global::System.Converter<string, global::System.Type>[]{ lookup_com_talvivik_android_package }
			);
		}

		// returns null if there's no known mapping for @javaType
		static global::System.Type Lookup (string[] mappings, string javaType)
		{
			// Returns null when javaType is not in the mapping list, and then Lookup returns null
			// instead of throwing.
			string type = TypeManager.LookupTypeMapping (mappings, javaType);
			if (type == null)
				return null;
			// Type.GetType also yields null if the mapped managed name cannot be loaded.
			return global::System.Type.GetType (type);
		}

		static string[] package_com_talvivik_android_mappings;
		static global::System.Type lookup_com_talvivik_android_package (string klass)
		{
			// The table is built on first lookup; each entry is
			// "java/class/name:Managed.Type.Name", split on the colon.
			if (package_com_talvivik_android_mappings == null) {
				package_com_talvivik_android_mappings = new string[] {
					"com/talvivik/android/TalvivikAgent:Talvivik.Analytics.TalvivikAgent",
					"com/talvivik/android/TalvivikEventRecordStatus:Talvivik.Analytics.TalvivikEventStatus",
				};
			}

			return Lookup (package_com_talvivik_android_mappings, klass);
		}
	}
}
