/// <summary>
/// ID を一つ持つ
/// </summary>
public class ky<T>
{
	public T ID { get; private set; }

	public ky(T id)
	{
		ID = id;
	}
}
