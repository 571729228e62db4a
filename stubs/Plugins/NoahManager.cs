// Stand-in for the Noah ad SDK's manager (banner ads): always connected; the banner is a flag.
public sealed class NoahManager
{
	static NoahManager instance;
	public static NoahManager Instance { get { return instance ?? (instance = new NoahManager()); } }

	public bool Connected { get { return true; } }
	/// <summary>Whether the banner is showing.</summary>
	public bool BannerShown { get; private set; }

	public void ShowBanner() { BannerShown = true; }
	public void CloseBanner() { BannerShown = false; }
}
