/*
 * Writes the app version into this UILabel once, on the first Start or Update after the global
 * object is initialized.
 */
using UnityEngine;

public class TitleVersionLabel : GMonoBehaviour {

	private bool isTrigger = false;

	// Use this for initialization
	void Start () {
		Excute ();
	}
	
	// Update is called once per frame
	void Update () {
		Excute ();
	}

	void Excute()
	{
		if(globalObject.isInitialized == false){ return; }
		if(isTrigger){ return;}

		isTrigger = true;

		UILabel label = this.GetComponent<UILabel> ();

		string str = Constants.APP_VERSION.ToString();
		int strLength = str.Length;

		string subVersion = string.Empty;

		// Puts a dot between the characters of APP_VERSION, so 123 becomes 1.2.3. A bundle version
		// that already contains a dot is used instead.
		for (int i = 0; i < strLength -1 ; i ++) {
			subVersion += str.Substring(i,1) + ".";
		}
		subVersion += str.Substring(strLength -1,1);

		string bundleVersion = AppVersion.VersionString;

		if (bundleVersion.IndexOf (".") >= 0) {
			subVersion = bundleVersion;
		}

		label.text = "Version " + subVersion;
    }
}
