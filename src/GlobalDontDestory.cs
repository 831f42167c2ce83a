using UnityEngine;

public class GlobalDontDestory : MonoBehaviour {

    public static bool isClone = false;
	void Awake () {
        if(isClone == false)
        {
            // Set on the first Awake and never cleared in this class.
            isClone = true;
        }
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
