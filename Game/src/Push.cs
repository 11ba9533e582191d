/*
 * Receives string callbacks. A push notification opens a prompt and requests fresh actor data. A
 * login result stores its first '|'-separated field as the account.
 */
using System;
using UnityEngine;

public class Push : MonoBehaviour {

	void PushCallBack(string message){
		UIManage.m_UIManageInstance.m_UIPromptBounced.OpenPropBounce (36,0);

		// 推送后手动获取角色数据
		Singleton<ServerResultManager>.Instance.GetActorData ((bool state1, object datas1) => {
		});
	}

	//登录回调
	void CMGLoginCallBack(string result)
	{
		string[] results = result.Split ('|');
		MainManage.g_sCMGAccount = results [0];
	}

}
