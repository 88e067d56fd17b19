using UnityEngine;
using DirectTapPluginAndroid;

[System.Serializable]
public class directTapInit : MonoBehaviour {
	public string applicationCode;
	
	
	public virtual void Start () {
		
		Starter sdkStarter = new Starter(applicationCode);
		
		
			#if UNITY_ANDROID
				sdkStarter.SetFullScreenOrientation((int)ScreenOrientation.Landscape);
			#endif
		
		
		sdkStarter.SetFullScreenOrientation((int)ScreenOrientation.Landscape).SetIconPosition("'bottom-right'").Start();
		
	}
}
