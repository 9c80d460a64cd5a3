// Stand-in for the IronSource ads SDK's IronSourceBannerSize: a banner's size in dp.
public class IronSourceBannerSize
{
    readonly int width;
    readonly int height;

    public IronSourceBannerSize(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    public override string ToString()
    {
        return width + "x" + height;
    }
}
