// Stand-in for the IronSource ads SDK's IronSourcePlacement: the type of the rewarded event's argument.
public class IronSourcePlacement
{
}
