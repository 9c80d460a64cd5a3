// Stand-in for the IronSource ads SDK's IronSourceError: an error code and description passed to the
// failure events.
public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}
