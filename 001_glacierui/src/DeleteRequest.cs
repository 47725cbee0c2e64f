/// <summary>
/// Removes a vault's description: the description's request with another method.
/// </summary>
public class DeleteRequest : CodeResolver
{
	public DeleteRequest(TextPair vault) : base(vault, StringTable.a(50546), null)
	{
	}
}
