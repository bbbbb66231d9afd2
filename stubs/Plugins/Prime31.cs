// Stand-in of the Prime31 plugins' namespace: PlayerScript.cs says `using Prime31;` and uses
// nothing from it. A namespace reaches another assembly only through a type in it, hence the
// internal one.
namespace Prime31
{
    internal static class Namespace { }
}
