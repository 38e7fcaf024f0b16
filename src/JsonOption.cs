/// <summary>
/// How a JsonSerializable property is written: Simple as a plain value, Container as a JSON array
/// (a JSON object for a dictionary) of containerType elements, Embedded as a nested object.
/// </summary>
public enum JsonOption
{
	Simple,
	Container,
	Embedded
}
