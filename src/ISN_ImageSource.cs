/// <summary>
/// Image sources, where library is zero, album is one and camera is two.
/// </summary>
public  enum ISN_ImageSource { 
	Library = 0, 
	Album = 1,
	Camera = 2
}
