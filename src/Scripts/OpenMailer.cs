using System;
using UnityEngine;

public class OpenMailer : MonoBehaviour
{

	// Here we store the MAIL_ADRESS in a constant
	private const string MAIL_ADRESS = "support@mail.example";
	// Used for new lines
	private const string NEW_LINE_STRING = "\n";
	// Used for emphasising statement
	private const string CAUTION_STATEMENT = "---------以下の内容はそのままで---------\n";


	// Use this for initialization
	void Start ()
	{
	}
		
	// Update is called once per frame
	void Update ()
	{
	}

	public void OpenMail ()
	{
		string subject = "ぎゅうぎゅうモンスターズ";
		string deviceModel = SystemInfo.deviceModel;

		string body = NEW_LINE_STRING +
			NEW_LINE_STRING +
			CAUTION_STATEMENT +
			NEW_LINE_STRING;

		body += "Device   : " + deviceModel + NEW_LINE_STRING;								// Device name
		body += "OS       : " + SystemInfo.operatingSystem + NEW_LINE_STRING;				// OS name
		body += "Language : " + Application.systemLanguage.ToString () + NEW_LINE_STRING;	// ISO

		// escape strings
		body = Uri.EscapeDataString (body);
		subject = Uri.EscapeDataString (subject);

		// url scheme
		Application.OpenURL ("mailto:" + MAIL_ADRESS + "?subject=" + subject + "&body=" + body);  
	}
}
