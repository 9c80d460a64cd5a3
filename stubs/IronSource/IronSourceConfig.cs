// Stand-in for the IronSource ads SDK's IronSourceConfig: SDK settings; held, with no effect here.
public class IronSourceConfig
{
    static readonly IronSourceConfig instance = new IronSourceConfig();

    internal bool ClientSideCallbacks { get; private set; }

    public static IronSourceConfig Instance
    {
        get { return instance; }
    }

    public void setClientSideCallbacks(bool status)
    {
        ClientSideCallbacks = status;
    }
}
