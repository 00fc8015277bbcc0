using UnityEngine;
using SmartBeat.MiniJSON;

namespace SmartBeat
{
    public class SmartBeatBehaviour:GMonoBehaviour
    {
        private const string APP_KEY = "YOUR_SMARTBEAT_APP_KEY";

        // Use this for initialization
		void Awake ()
        {
            SmartBeat.init(APP_KEY, _enabled());

			init();
        }

		void init()
		{
            SmartBeat.enableScreenshot();
			SmartBeat.enableLog();
			SmartBeat.setUserId(g2User.mGuid);
			SmartBeat.addExtraData("USER_CODE",g2User.GetUserData().mUserCode);
			SmartBeat.addExtraData("DEVICE_ID",SystemInfo.deviceUniqueIdentifier);
			SmartBeat.addExtraData("APP_LOCAL_VERSION",Constants.APP_VERSION.ToString());
			SmartBeat.addExtraData("APP_BUILD_ENV","RELEASE");
		}

		bool _enabled()
		{
			bool enabled = true;
			#if UNITY_EDITOR
			{
				enabled = false;
			}
			#endif
			return enabled;
		}
		
		void OnApplicationPause(bool pauseStatus)
		{
			SmartBeat.onPause(pauseStatus);
		}
    }
}
