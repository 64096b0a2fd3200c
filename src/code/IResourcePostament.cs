// a place where a resource grows again after it was taken
public interface IResourcePostament
{
	object genTime { get; set; }
	bool ResourceAvailable();
	int ResourceForGet();
	int GetResourceType();
	void SetResourceType(int value);
	float ResourceTime();
}
