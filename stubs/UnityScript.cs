// Stand-in for UnityScript.Lang, the Unity engine's script runtime: the one builtin src/ calls.
namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static int parseInt(string value) => int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
