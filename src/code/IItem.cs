// an item that Aerin picks up (marker)
public interface IItem
{
}
