/// <summary>
/// A definition that collected tokens can unlock: TokenID names its token, or is null for none.
/// </summary>
public interface ITokenizable
{
	string TokenID { get; }
}
