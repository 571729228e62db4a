/*
 * Rarity tiers, numbered implicitly from zero up to hyper rare.
 */
namespace Lot
{
	public enum RareType {
		NORML,
		RARE,
		SUPER_RARE,
		HYPER_RARE
	}
}
