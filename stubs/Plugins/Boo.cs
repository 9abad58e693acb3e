// Stand-in for Boo's runtime (Boo.Lang), which NuGet does not serve: the one member the game calls.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, object rhs)
        {
            return lhs + rhs;
        }
    }
}
