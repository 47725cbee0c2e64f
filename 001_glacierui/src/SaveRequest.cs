/// <summary>
/// Stores a vault's description: the description's request with another method, the text going
/// as the request's body.
/// </summary>
public class SaveRequest : CodeResolver
{
	/// <summary>
	/// The description's place below the vault's own path. No part holds the requests' own
	/// (hidden) text for it.
	/// </summary>
	public static readonly string Path = "access-policy";

	public SaveRequest(TextPair vault, string description) : base(vault, StringTable.a(50668), description)
	{
	}
}
