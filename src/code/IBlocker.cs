// an obstacle that a unit removes for a price
public interface IBlocker
{
	int[] NeedToRemove();
	int TimeToRemove();
}
