using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {
    bool isLoading;
    public static SplashScreen me;
	// Use this for initialization
	void Awake ()
    {
        // me always points to the most recent instance. Hide does nothing when none exists.
        me = this;
	}
	
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
		// isLoading makes the additive load of MainScreen happen once rather than every frame.
		if (!isLoading)
        {
            Application.LoadLevelAdditive("MainScreen");
            isLoading = true;
        }
	}

    public static void Hide()
    {
        if (me != null)
        {
            me.gameObject.SetActive(false);
        }
    }

    public void StartMenu()
    {        
        Application.LoadLevel("MainScreen");
    }
}
