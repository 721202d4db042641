/*
 * Builds a share message from the stored user name and clear turn count (999 if unset), and opens
 * a share link with the message URL-escaped.
 */
using System;
using UnityEngine;

// エンディングの結果をシェアする
public class SocialControl : MonoBehaviour {

	private const string SHARE_URL = "https://twitter.com/intent/tweet?text=";

	public void _shareEnding()
	{
		string text = "勇者" + PlayerPrefs.GetString(ConstUtil.USER_NAME) + "は"
			+ PlayerPrefs.GetInt(ConstUtil.CLEAR_TURN_NOW, 999) + "ターンで魔王をたおした！ #ぎゅうぎゅうモンスターズ";
		Application.OpenURL(SHARE_URL + Uri.EscapeDataString(text));
	}
}
