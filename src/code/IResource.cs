// a resource on the ground that a worker carries home
public interface IResource
{
	int[] ResourceGet();
}
