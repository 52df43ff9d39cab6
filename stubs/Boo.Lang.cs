// Stand-in for Boo.Lang's runtime services, which no registry serves: only the coercion that
// the Boo-compiled scripts call.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType) =>
			toType == typeof(string) ? value?.ToString() : Convert.ChangeType(value, toType);
	}
}
