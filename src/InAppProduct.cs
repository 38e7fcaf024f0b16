/// <summary>
/// A product of the billing service. SynetroInfo.PartialIdentifier is the store-independent part
/// of its identifier, which definitions name in their PartialIAPIdentifier.
/// </summary>
public class InAppProduct
{
	public class ProductInfo
	{
		public string PartialIdentifier { get; set; }
	}

	public ProductInfo SynetroInfo { get; set; }
}
