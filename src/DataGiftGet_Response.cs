/*
 * One gift result made of id, message text, dialog flag and a list of type and count items.
 */
using System.Collections.Generic;

public class DataGiftGet_Response
{
	public int id;
	public string message;
	public int dialog_flag;
	public List<DataGiftGet_Response_Contents> contents;
}
