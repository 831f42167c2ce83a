using UnityEngine;
using UnityEngine.UI;

public class VersionUtils : MonoBehaviour {
    public Text text_Version;

    void Awake() {
        // Overrides any Text assigned in the inspector with the one on this object, before Start
        // uses it.
        text_Version = GetComponent<Text>();
    }

    // Use this for initialization
    void Start() {
        // Label reads "ver_" followed by Application.version.
        text_Version.text = GetChannelStr() + "_"+Application.version;
    }

    // Update is called once per frame
    void Update() {

    }

    private string GetChannelStr() {
        return "ver";
    }
}
