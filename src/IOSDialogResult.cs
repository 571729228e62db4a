/// <summary>
/// Dialog outcomes, numbered zero through four from yes to declined.
/// </summary>
public  enum  IOSDialogResult { 
	YES  =	0, 
	NO   =  1, 
	RATED=  2,
	REMIND =3,
	DECLINED=4

}
