/// <summary>
/// サーバー返信の結果文字列（BaseServerと同じ値）
/// </summary>
public class ServerDefine
{
	public const string FAILED				= BaseServer.FAILED;
}
