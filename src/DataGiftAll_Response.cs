/*
 * Holds the content entries, each a DataGiftAll_Response_Change with type, count and change
 * fields.
 */
using System.Collections.Generic;

public class DataGiftAll_Response
{
	public List<DataGiftAll_Response_Change> contents;
}
