/*
 * Subscribes to Unity's threaded log callback and reacts to Exception, Assert and Error messages:
 * it formats them, passes them to GameGlobal.SendEMail, optionally quits, and re-logs them.
 * Through the static isClone flag, only the first instance to wake marks its object to survive
 * scene loads. Every instance with IsHandler set subscribes, and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ExceptionHandler : MonoBehaviour  {
    public static bool isClone = false;

    public bool IsHandler = true;
    public bool IsQuitWhenException = false;

    private string oldErrorMessage;

    void Awake() {
        if (IsHandler) {
            Application.logMessageReceivedThreaded += Handler;
        }

        if (!isClone) {
            DontDestroyOnLoad(gameObject);
            isClone = true;
        }
    }

    void OnDestroy()  {
        Application.logMessageReceivedThreaded -= Handler;
    }

    private void Handler(string logString, string stackTrace, LogType type) {
        switch (type) {
        case LogType.Exception:
        case LogType.Assert:
        case LogType.Error: {
                string tipsMsg = "logString(" + type.ToString() + "):<" + logString + ">stackTrace:<" + stackTrace + ">";
                if (type == LogType.Error) {
                    // Only consecutive identical Error messages are suppressed; Exception and
                    // Assert messages always pass through.
                    if (tipsMsg == oldErrorMessage) {
                        return;
                    }
                    oldErrorMessage = tipsMsg;
                }
                GameGlobal.SendEMail(tipsMsg);
                if (IsQuitWhenException) {
                    Application.Quit();
                }
                // Logged at Log level, which the switch ignores, so this call does not re-enter
                // the handler.
                Debug.Log("Exception:<" + logString + "(" + type.ToString() + ")>" + stackTrace);
                break;
            }

        }
    }

    private void SendLog(string log, string stackTrace) {
        try {
            string url = "http://crashlog.example/sendlog/" + log + "|trace:" + stackTrace;
            UnityWebRequest webR = UnityWebRequest.Get(url);
            webR.SendWebRequest();
        } catch (System.Exception ex) {
            Debug.Log(ex.Message);
        }
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
