/*
 * Holds server and service settings; Start copies the inspector values into static fields, so
 * static readers such as the bundle URL builder see the defaults until then.
 */
using UnityEngine;

public class Config : MonoBehaviour
{
	[SerializeField] private string WebsocketPort = "49152";
	[SerializeField] private string ServerHost = "dev-server.example";

    public string gcm_project_id = "YOUR_GCM_PROJECT_ID";
    public string package_name = "com.example.gameapp";
    public string adstore_track_accesscode_ios = "YOUR_ADSTORE_ACCESSCODE_IOS";
    public string adstore_track_accesscode_android = "YOUR_ADSTORE_ACCESSCODE_ANDROID";
    public string adstore_track_url_scheme = "comexamplegameapp://";
    public string nakamap_client_id = "YOUR_NAKAMAP_CLIENT_ID";

	public static string websocket_port = "49152";
	public static string host = "dev-server.example";
	/// <summary>
	/// Computed once from the default host, so Start rebuilds it after replacing host.
	/// </summary>
	public static string serverUrl = "http://" + host + "/";
	public static string content_host = "";

	void Start()
	{
		websocket_port = WebsocketPort;
		host = ServerHost;
		serverUrl = "http://" + host + "/";
	}
}
