// Stand-in for the IronSource ads SDK's IronSourceConfig: SDK settings, with no effect here.
public class IronSourceConfig
{
    static readonly IronSourceConfig instance = new IronSourceConfig();

    public static IronSourceConfig Instance
    {
        get { return instance; }
    }

    public void setClientSideCallbacks(bool status)
    {
    }
}
