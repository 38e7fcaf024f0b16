using System;
using System.Collections.Generic;

/// <summary>
/// A wheel for one board category (a theme name, or "Rankup"): a spin costs Price and lands on one
/// of the category's boards or on one of the blank (non-board) slots.
/// </summary>
[Serializable]
public class SpinWheelDefinition
{
	[JsonSerializable( "category" )]
	public string Category { get; set; }

	[JsonSerializable( "price", JsonOption.Embedded )]
	public PriceDefinition Price { get; set; }

	[JsonSerializable( "blankSlots", JsonOption.Container, typeof( SpinWheelSlotDefinition ) )]
	public List<SpinWheelSlotDefinition> BlankSlots { get; set; }
}
