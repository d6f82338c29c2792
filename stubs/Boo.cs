// Stand-in for Boo.Lang's runtime (UnityScript's), which NuGet does not serve: the one operator the scripts use.
namespace Boo.Lang.Runtime
{
	public class RuntimeServices
	{
		public static string op_Addition(object lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}
	}
}
