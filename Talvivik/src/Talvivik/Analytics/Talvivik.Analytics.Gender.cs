/*
 * Gender codes; TalvivikAgent.SetGender sends each to Java as a byte.
 */
using Android.Runtime;

namespace Talvivik.Analytics {
	public enum Gender {
		Male = 1,
		Female = 0,
		Unknown = -1,
	}

}
