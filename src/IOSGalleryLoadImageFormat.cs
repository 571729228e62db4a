/// <summary>
/// Lists the available image formats
/// </summary>
public enum IOSGalleryLoadImageFormat {
	/// <summary>
	/// PNG is 0 here, while AndroidCameraImageFormat gives PNG the value 1.
	/// </summary>
	PNG  =  0,
	JPEG =  1
}
