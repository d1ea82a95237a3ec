/*
 * Fills the labels and photo from its ContactInfo at Start and offers a button that mails the
 * contact, opening a mail intent through LaunchIntentPlugin with localized text for the current
 * language.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIContact : MonoBehaviour {
 
 	[SerializeField]
	private ContactInfo info;
	
	[SerializeField]
	private UILabel nameLabel;
	
	[SerializeField]
	private UILabel phoneLabel;
	
	[SerializeField]
	private UILabel mailLabel;

    [SerializeField]
    private UITexture photo;

    [SerializeField]
    private GameObject arrangeMeeting;
		
	void Start() {
        AndroidJNI.AttachCurrentThread();
		nameLabel.text = info.Name;
		mailLabel.text = info.Mail;
		phoneLabel.text = info.Phone;
        photo.mainTexture = info.Photo;
        // The button is shown only when AppLogic does not hide arrange buttons and the platform is
        // not iPhone.
        arrangeMeeting.SetActive(!AppLogic.Instance.hideArrangeButtons && Application.platform != RuntimePlatform.IPhonePlayer);
	}

    public void ArrangeMeeting() {
        LaunchIntentPlugin.GetInstance().LaunchMailIntent(info.Mail, LocaleManager.GetText("representatives_meeting")[LocaleManager.CurrentLanguage]);
    }
}
