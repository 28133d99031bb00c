// Stand-in for Boo.Lang.Runtime, the UnityScript runtime library: only the concatenation that src/ calls.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string left, string right) => left + right;
        public static string op_Addition(string left, object right) => left + right;
    }
}
