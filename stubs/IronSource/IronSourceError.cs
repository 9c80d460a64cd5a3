// Stand-in for the IronSource ads SDK's IronSourceError: the type of the failure events' argument.
public class IronSourceError
{
}
