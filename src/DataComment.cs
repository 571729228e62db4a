/// <summary>
/// Response wrapper whose payload is a single comment string.
/// </summary>
public class DataComment : DataCommon{
	public DataComment_Response response;
}

public class DataComment_Response{
	public string comment;
}
