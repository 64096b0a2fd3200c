// a building that a unit repairs, opens or upgrades for a price
public interface INeutral
{
	int[] NeedToUpgrade();
	int TimeToUpgrade();
}
