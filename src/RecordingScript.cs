/*
 * Starts Everyplay recording when the saved REC setting allows it and captures a thumbnail into a
 * texture, which every second call shows in a frame; other methods replay the last recording for
 * sharing and stop recording.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Facebook.Unity;

public class RecordingScript : MonoBehaviour
{
	public GameObject frame;
	public Button UploadButton;
	public SpriteRenderer Upload;
	private Sprite myThumbnailSprite;
	public Image myImage;
	private int thumbnailWidth = 512;           // default width
	private int thumbnailHeight = 512;          // default height
	private Texture2D myThumbnailTexture;
	public float PlayerPosX;
	public float PlayerPosY;

	void Start () {
		// Scales the thumbnail to the screen's aspect: on a 1080 by 1920 screen the ratio is about
		// 1.78, so thumbnailHeight becomes 910.
		float ratio = (float)Screen.height / Screen.width;
		thumbnailHeight = Mathf.RoundToInt (thumbnailWidth * ratio);
		// The texture takes thumbnailHeight as its width; ShowMiniature's sprite rect and size use
		// the same order, so they match the texture.
		myThumbnailTexture = new Texture2D(thumbnailHeight, thumbnailWidth, TextureFormat.RGBA32, false);
		myThumbnailTexture.wrapMode = TextureWrapMode.Clamp;
		Everyplay.SetThumbnailTargetTexture(myThumbnailTexture);
		if (!Everyplay.IsRecording() && PlayerPrefs.GetInt("REC", 1) ==1) {
			Everyplay.StartRecording ();
		}
		if (PlayerPrefs.GetInt ("REC", 1) == 0) {
			Upload.color = new Color (1f, 1f, 1f, 0.5f);
			UploadButton.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
			UploadButton.interactable = false;
		}
	}

	public void ShowMiniature(bool showNow){
		int showMini = PlayerPrefs.GetInt ("ShowMini");
		// ShowMini counts calls: from 0 the first call only raises it to 1, and the next shows the
		// frame and resets it, so without showNow the thumbnail appears on every second call.
		if ((showMini >= 1 || showNow) && PlayerPrefs.GetInt ("REC", 1) == 1) {
			PlayerPrefs.SetInt ("ShowMini", 0);
			frame.SetActive (true);
			myThumbnailSprite = Sprite.Create (myThumbnailTexture, new Rect (0, 0, thumbnailHeight, thumbnailWidth), new Vector2 (0.5f, 0.5f));
			myImage.sprite = myThumbnailSprite;
			myImage.rectTransform.sizeDelta = new Vector2 (thumbnailHeight / 3.5f, thumbnailWidth / 3.5f);
			myImage.transform.localPosition = new Vector3 (-0.1f + PlayerPosY*2.5f/10f, 0f-PlayerPosX/10f * 1.55f, -0.5f);
		}else{
			PlayerPrefs.SetInt ("ShowMini", showMini + 1);
		}
	}

	public void ShowPreview(){
		Everyplay.PlayLastRecording ();
		Analytics.CustomEvent ("Share_clicked");
		if (FB.IsInitialized) {
			FB.LogAppEvent("Share_clicked");
		}
	}

	public void StopRecord(){
		if (Everyplay.IsRecording ()) {
			Everyplay.StopRecording ();
		}
	}

}
