/// <summary>
/// ID を一つ持つ
/// </summary>
public class IdHolder<T>
{
	public T ID { get; private set; }

	public IdHolder(T id)
	{
		ID = id;
	}
}
