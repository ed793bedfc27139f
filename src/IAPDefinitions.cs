/*
 * A static purchase catalogue: soft-currency packs with base and bonus amounts, and a character
 * definition that holds only a name. GetSCPackDefinition maps an IAP_ID to a pack by its position
 * in the array.
 */
using UnityEngine;

// Contains details about different purchaseable items.
public class IAPDefinitionSCPack 
{
	public string Name;
	public int Amount;
	public int BonusAmount;

	public IAPDefinitionSCPack(string name, int amount, int bonusAmount)
	{
		Name = name;
		Amount = amount;
		BonusAmount = bonusAmount;
	}

	public int GetFullAmount()
	{
		return Amount + BonusAmount;
	}

	public int GetBonusPercent()
	{
		// The float division keeps the fraction before truncation. Pack 2 gives 150/1500 = 0.1,
		// which is 10, and pack 4 gives 50.
		return (int)(((float)BonusAmount / Amount)*100);
	}
}

public class IAPDefinitionCharacter
{
	public string Name;

	public IAPDefinitionCharacter(string name, string price)
	{
		Name = name;
	}
}

public static class IAPDefinitions 
{
// Enums >>>
	public enum IAP_ID
	{
		SCPack01 = 1,
		SCPack02 = 2,
		SCPack03 = 3,
		SCPack04 = 4,
		UnlimitedDash = 50,
	}

	// Definitions >>>
	public static IAPDefinitionSCPack[] SCPacks = new IAPDefinitionSCPack[]
	{
		//	Name		Amount			Bonus Amount
		new IAPDefinitionSCPack("SC Pack 1",	600,		0),
		new IAPDefinitionSCPack("SC Pack 2",	1500,		150),
		new IAPDefinitionSCPack("SC Pack 3",	3000,		750),
		new IAPDefinitionSCPack("SC Pack 4",	6000,		3000),
	};

	public static IAPDefinitionSCPack GetSCPackDefinition(IAP_ID id)
	{
		// IDs are 1-based: SCPack03 maps to index 2. Only SCPack01 to SCPack04 have entries.
		return SCPacks[(int)id - 1];
	}
}
