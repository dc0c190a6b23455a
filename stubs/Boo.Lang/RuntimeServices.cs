// Stand-in for Boo.Lang's RuntimeServices (Boo.Lang is not served by a registry): only the members
// the scripts call.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static Array AddArrays(Type elementType, params Array[] arrays)
		{
			int length = 0;
			foreach (Array a in arrays) length += a.Length;
			Array result = Array.CreateInstance(elementType, length);
			int at = 0;
			foreach (Array a in arrays)
			{
				Array.Copy(a, 0, result, at, a.Length);
				at += a.Length;
			}
			return result;
		}
	}
}
