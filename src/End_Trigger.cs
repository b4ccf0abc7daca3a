using UnityEngine;

/// <summary>
/// Ends the level when the ball enters this trigger, then turns its collider off so it fires only once.
/// </summary>
public class End_Trigger
    : MonoBehaviour
{
    public GameObject Audio_Applause;
    AudioSource Sound_App;

    public Blocking_Prevention BPr;
    public GameObject MagnetObj;

    // Use this for initialization
    void Start ()
    {
        BPr = FindObjectOfType<Blocking_Prevention>();

        // -----

        Sound_App = Instantiate(Audio_Applause, Vector3.zero, Quaternion.identity).GetComponent<AudioSource>();
        // The magnet is spawned at this trigger's pose and parented briefly so local scale can be
        // reset to one, then detached from this object.
        MagnetObj = Instantiate(Camera.main.gameObject.GetComponent<Start_Game>().MagnetPrefab, transform.position, transform.rotation);
        MagnetObj.transform.SetParent(transform);
        MagnetObj.name = Camera.main.gameObject.GetComponent<Start_Game>().MagnetPrefab.name;
        MagnetObj.transform.localScale = Vector3.one;
        MagnetObj.transform.SetParent(null);
    }

    void OnTriggerEnter(Collider C)
    {
        if (C.gameObject.tag == "ball")
        {
            // Hidden first so it no longer acts on the ball after the goal is reached.
            MagnetObj.SetActive(false);

            BPr.IsActive = false;

            GameObject T_CamUI = GameObject.FindWithTag("Cam_UI");
            T_CamUI.GetComponent<Input_Control>().IsCompleted = true; // Freeze all controlls.
            T_CamUI.GetComponent<UI_Manager>().Open_Panel_Level_Completed();
            T_CamUI.GetComponent<Input_Control>().enabled = false;    // Disable Input Control
            // Volume is reread from PlayerPrefs at play time so a changed setting applies; a
            // missing key gives full volume.
            GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("AudioVolume", 1f);
            GetComponent<AudioSource>().Play();
            // Applause starts 0.2 seconds after the goal sound; its source lives on a separate
            // spawned object. Only the collider is turned off, as deactivating this object would
            // cut off the goal sound.
            Invoke("Play_Applause", 0.2f);
            GetComponent<Collider>().enabled = false;
        }
    }

    //-------------------

    void Play_Applause()
    {
        Sound_App.volume = PlayerPrefs.GetFloat("AudioVolume", 1f);
        Sound_App.Play();
    }
}
