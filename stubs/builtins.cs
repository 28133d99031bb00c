// Stand-in for UnityScript.Lang, the UnityScript built-in functions: only parseInt, as src/ calls it.
namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static int parseInt(int value) => value;
    }
}
