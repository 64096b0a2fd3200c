// a store that workers empty a few resources at a time
public interface IResourceStorage
{
	int GetAmount();
	void SetAmount(int value);
	int ResourceForGet();
}
