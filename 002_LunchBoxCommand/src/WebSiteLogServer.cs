using UnityEngine;

public class WebSiteLogServer : BaseServer
{
  /// <summary>
  /// Only one request id is kept, so a newer request replaces it; each callback kills its own
  /// request and resets it to 0 only while it still holds that request's id.
  /// </summary>
  static uint mWwwGid;

  public static void
  RequestWebSiteLog(int site_id,
                    OnFinished on_finished = null)
  {
    CWww.Param[] wwwParams = {
      new CWww.Param("uid", g2User.mGuid),
      new CWww.Param("site_id", site_id.ToString()),
    };

    uint gid = 0;
    gid = mWwwGid = CWww.Request(
      Constants.SERVER_NAME + "web_site_log/web_site_access",
      wwwParams,
      delegate(string res_str){
        // The raw response string goes to the caller unparsed; a null callback is allowed.
        if (on_finished != null)
        {
          on_finished(res_str);
        }
        
        ReleaseRequest(ref mWwwGid, gid);
      });
  }
}
