// Stand-in for the Vungle video-ad SDK's finish report (AdFinishedEventArgs).
public class AdFinishedEventArgs
{
	public bool IsCompletedView { get; set; }
}
