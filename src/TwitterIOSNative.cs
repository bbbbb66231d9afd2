using UnityEngine;
using System.Runtime.InteropServices;

public class TwitterIOSNative : MonoBehaviour{
	void Start () {
		print ("Twitter Available: " + IsTwitterAvailable ());
	}

#if UNITY_IPHONE
	//Functions
	[DllImport ("__Internal")]
	private static extern bool _IsTwitterAvailable();
	
	[DllImport ("__Internal")]
	private static extern void _OpenTwitterPanel(
			string strInitText,  string imagePath
		);

	public static bool IsTwitterAvailable(){
		return _IsTwitterAvailable ();
	}

	//Public Interface
	public static void OpenTwitterPanel(){
		print ("Setting twitter to: " + PlayerPrefs.GetString("twitterText"));
		_OpenTwitterPanel ( PlayerPrefs.GetString("twitterText"), PlayerPrefs.GetString("twitterPhoto"));
	}
	#else

	public static bool IsTwitterAvailable() {
		return false;
	}

	public static void OpenTwitterPanel() {
		print ("Setting twitter to: " + PlayerPrefs.GetString("twitterText"));
	}
	#endif
}
