// Stand-in for the AdMob plug-in's GoogleMobileAds.Api namespace. The game only names the namespace
// in a using directive (Shop.cs) and calls nothing; this empty type makes the namespace exist.
namespace GoogleMobileAds.Api
{
    public static class NamespacePlaceholder
    {
    }
}
