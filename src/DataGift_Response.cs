/*
 * One gift list entry: id, name, title, received flag, type, elapsed time as text, dialog flag and
 * message.
 */
using System.Runtime.CompilerServices;

public class DataGift_Response
{
	public int id;
	public string name;
	public string title;
	public int is_received;
	public int type;
	public string elapsed_time;
	public int dialog_flag;
	public string message;
}
