// a building that produces a resource every TotalTime() seconds
public interface IResourceGenerator
{
	int ResourceForGet();
	float ResourceTime();
	float TotalTime();
}
