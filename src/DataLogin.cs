public class DataLogin : DataCommon
{
	public DataLogin_Response response;

    /// <summary>
    /// Reads response.ralrilio_class, so response must be filled in before this is called.
    /// </summary>
    public string GetRalrilioClass()
    {
        switch (this.response.ralrilio_class)
        {
            case 2:
                return "みならい";
            case 3:
                return "いちにんまえ";
            case 4:
                return "たつじん";
            // Any value outside 2 to 4, including 0 from a missing field, falls back to this
            // title.
            default:
                return "はっぱひろい";
        }
    }
}
