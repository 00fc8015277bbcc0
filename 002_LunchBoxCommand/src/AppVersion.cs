/// <summary>
/// アプリのバンドルバージョン
/// </summary>
public class AppVersion
{
	public static readonly string VersionString = Version.getBuildVersion();
}
