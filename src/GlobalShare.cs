/*
 * Captures the screen into a texture and shows it as a preview sprite. On a device it then writes
 * the texture as a PNG to persistent storage and opens the Android share sheet for that file.
 * PrepareScreenshot has to run before Share_Screenshot, since sharing encodes the texture that the
 * capture stored. The saved path passes from the file write to the delayed intent call through the
 * destination field.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class GlobalShare
    : MonoBehaviour
{
    public RectTransform LB;
    public RectTransform RT;
    public Camera CamUI;

    public UnityEngine.UI.Image Im;
    public UnityEngine.UI.Image ImFB;
    public GameObject ImObj;
    public GameObject ImObjFB;
    public GameObject FbLogin2;

    private string destination;

    private int LB_X;
    private int LB_Y;

    private int RT_X;
    private int RT_Y;

    private int NewWidth;
    private int NewHeight;

    public Texture2D screenTexture = null;

    // ---------

    void Start()
    {
        ImObj.SetActive(false);
        ImObjFB.SetActive(false);
        FbLogin2.SetActive(false);
    }

    public void PrepareScreenshot()
    {
        ImObjFB.SetActive(false);
        StartCoroutine(PrepareTheScreenshot());
        FbLogin2.SetActive(false);
    }

    IEnumerator PrepareTheScreenshot() {

        // ReadPixels needs the frame fully rendered, so the capture waits for the end of the
        // frame.
        yield return new WaitForEndOfFrame();

        // The last screenshot's sprite and texture are released before a new one is made.
        if (screenTexture) {
            Destroy(Im.sprite);
            Destroy(screenTexture);
        }

        // Create a texture the size of the screen, RGB24 format
        screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);

        // Read screen contents into the texture
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        // Apply uploads the pixels that were read to the GPU so the sprite can display them.
        screenTexture.Apply();

        yield return new WaitForSeconds(0.02f);
        // The rect covers the whole texture, and the pivot (0,0) is the sprite's bottom-left
        // corner.
        Im.sprite = Sprite.Create(screenTexture, new Rect(0, 0, screenTexture.width, screenTexture.height), new Vector2(0, 0));
        ImObj.SetActive(true);
    }

    public void Share_Screenshot() {
        // In the editor nothing is written or shared.
        if (!Application.isEditor) {
            byte[] bytes = screenTexture.EncodeToPNG();

            destination = Application.persistentDataPath + "/screencapture.png";

            File.WriteAllBytes(destination, bytes);

            Invoke("OpenSharDialogue", 0.2f);
        }
    }

    void OpenSharDialogue() {
        // Builds an ACTION_SEND intent through the Java bridge, attaches the PNG as EXTRA_STREAM
        // with type image/png, and starts it from Unity's current activity.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        // The URI uses the file scheme and points at the PNG that Share_Screenshot saved.
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }
}
