/*
 * Wraps the ShareSDK plugin. Start opens the SDK and registers a configuration table, or null, for
 * each sharing platform. The two public methods build the same content table and show either a
 * platform menu or a share view, and both report to ShareResultHandler, which only logs the
 * outcome. Pressing Escape closes the SDK.
 */
using System;
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;


public class Share : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Names the GameObject that the SDK delivers its callbacks to; the name matches this
		// class.
		ShareSDK.setCallbackObjectName("Share");
		ShareSDK.open("YOUR_SHARESDK_APP_KEY");
		
		Hashtable tSina = new Hashtable();
		tSina.Add("app_key",	"YOUR_SINA_APP_KEY");
		tSina.Add("app_secret",	"YOUR_SINA_APP_SECRET");
		tSina.Add("redirect_uri","http://www.studio.example");
		ShareSDK.setPlatformConfig(PlatformType.SinaWeibo ,tSina);   //新浪微博: 需要修改Android/assets/ShareSDK.xml
		
		Hashtable tTencentWeibo = new Hashtable();
		tTencentWeibo.Add("app_key", "YOUR_QQ_APP_ID");
		tTencentWeibo.Add("app_secret", "YOUR_QQ_APP_KEY");
		tTencentWeibo.Add("redirect_uri" ,"http://www.studio.example");
		ShareSDK.setPlatformConfig(PlatformType.TencentWeibo ,tTencentWeibo); // 腾讯微博：需要修改Android/assets/ShareSDK.xml
		
		// Platforms given null receive no configuration table from this script.
		ShareSDK.setPlatformConfig(PlatformType.SMS ,null);//短信：需要修改Android/assets/ShareSDK.xml
		
		Hashtable tQQ = new Hashtable ();
		tQQ.Add("app_id","YOUR_QQ_APP_ID");
		tQQ.Add("app_key","YOUR_QQ_APP_KEY");
		ShareSDK.setPlatformConfig(PlatformType.QZone ,tQQ);  //QQ空间：需要修改Android/assets/ShareSDK.xml
		
		Hashtable tWechat = new Hashtable ();
		tWechat.Add("app_id","YOUR_WECHAT_APP_ID");
		ShareSDK.setPlatformConfig(PlatformType.Wechat ,tWechat);  //微信好友 ：需要修改Android/assets/ShareSDK.xml
		// One table configures three related platforms with the same app id.
		ShareSDK.setPlatformConfig(PlatformType.WechatMoments, tWechat);//微信朋友圈 ：需要修改Android/assets/ShareSDK.xml
		ShareSDK.setPlatformConfig(PlatformType.WechatFavorites, tWechat);//微信收藏 ：需要修改Android/assets/ShareSDK.xml

		Hashtable tTencentQQ = new Hashtable ();
		tTencentQQ.Add("app_id","YOUR_QQ_APP_ID");
		ShareSDK.setPlatformConfig(PlatformType.QQ ,tTencentQQ);  //QQ好友：需要修改Android/assets/ShareSDK.xml
		
		Hashtable tRenren = new Hashtable();
		tRenren.Add("app_id", "YOUR_RENREN_APP_ID");
		tRenren.Add("app_key","YOUR_RENREN_APP_KEY");
		tRenren.Add("secret_key", "YOUR_RENREN_SECRET_KEY");	
		ShareSDK.setPlatformConfig(PlatformType.Renren ,tRenren);  //人人网：需要修改Android/assets/ShareSDK.xml
		
		ShareSDK.setPlatformConfig(PlatformType.Mail ,null);  //邮件：需要修改Android/assets/ShareSDK.xml
		ShareSDK.setPlatformConfig(PlatformType.Print ,null);  //打印：需要修改Android/assets/ShareSDK.xml
		ShareSDK.setPlatformConfig(PlatformType.Copy ,null);  //拷贝：需要修改Android/assets/ShareSDK.xml

	}
	
	// Update is called once per frame
	void Update () {
		// On Android the back button arrives as Escape, so backing out also closes the SDK; this
		// check runs every frame.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ShareSDK.close();
		}
	}

	/// 分享(菜单模式)
	public void ShowShareMenu (string strContent) {
		// The keys are the SDK's content fields. Every value is a string, including type, which is
		// converted from the integer 2.
		Hashtable content = new Hashtable();
		
		content["content"] = strContent;  
		content["image"] = "http://203.0.113.10/MWKClient/MWKShareIcon.png";  
		content["title"] = "梦幻水世界";  
		content["description"] = "分享"; 
		content["url"] = "http://www.studio.example";  
		content["type"] =  Convert.ToString(2);  
		content["siteUrl"] = "http://www.studio.example";  
		content["site"] = "梦幻水世界";  
		content["musicUrl"] = "http://mp3.mwap8.com/destdir/Music/2009/20090601/ZuiXuanMinZuFeng20090601119.mp3";
		
		ShareResultEvent result = new ShareResultEvent(ShareResultHandler);   
		
		// No anchor view is passed. The menu is placed at 100, 100 with its arrow pointing up, and
		// result receives the outcome.
		ShareSDK.showShareMenu(null, content, 100, 100, MenuArrowDirection.Up, result);
	}
		
	/// 分享(试图模式)
	public void ShowShareView (string strContent) {
		
		// Logs the text, then builds the same content as the menu version.
		Debug.Log (strContent);
		Hashtable content = new Hashtable();
		content["content"] = strContent;   
		content["image"] = "http://203.0.113.10/MWKClient/MWKShareIcon.png";  
		content["title"] = "梦幻水世界";  
		content["description"] = "分享"; 
		content["url"] = "http://www.studio.example";  
		content["type"] =  Convert.ToString(2);  
		content["siteUrl"] = "http://www.studio.example";  
		content["site"] = "梦幻水世界";  
		content["musicUrl"] = "http://mp3.mwap8.com/destdir/Music/2009/20090601/ZuiXuanMinZuFeng20090601119.mp3";
		
		ShareResultEvent result = new ShareResultEvent(ShareResultHandler);
		// Shows the view without fixing a single target platform.
		ShareSDK.showShareView(PlatformType.Any, content, result);
	}

	/// 分享回调处理	
	void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end) {
		Debug.Log("Share Log Begin======================================================");
		Debug.Log("state: " + state.ToString());
		Debug.Log("PlatformType: " + type.ToString());
		// Success logs every key and value of shareInfo, and failure logs those of error. Cancel
		// logs only the state and the platform between the banner lines.
		if (state == ResponseState.Success)
		{
			foreach(DictionaryEntry a in shareInfo)
			{
				Debug.Log("Key: " + a.Key.ToString());
				Debug.Log("Value: " + a.Value.ToString());
			}
		}
		else if (state == ResponseState.Fail)
		{
			foreach(DictionaryEntry a in error)
			{
				Debug.Log("Key: " + a.Key.ToString());
				Debug.Log("Value: " + a.Value.ToString());
			}
		}
		else if (state == ResponseState.Cancel) 
		{
		}
		Debug.Log("Share Log End======================================================");
		
	}
}
