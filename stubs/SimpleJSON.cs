// Stand-in for the SimpleJSON library: TwiterShare names its namespace and takes nothing from it.
namespace SimpleJSON
{
    internal static class Namespace
    {
    }
}
