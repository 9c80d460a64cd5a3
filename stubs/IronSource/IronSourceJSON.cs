// Stand-in for the IronSource ads SDK's IronSourceJSON namespace (its JSON helper). The game only
// names the namespace in a using directive; this empty type makes the namespace exist.
namespace IronSourceJSON
{
    public static class NamespacePlaceholder
    {
    }
}
