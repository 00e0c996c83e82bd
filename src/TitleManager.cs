using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour {
	// Update is called once per frame
	void Update () {
        // GetMouseButton is true every frame the button is held, so the load can be requested more
        // than once.
        if(Input.GetMouseButton(0))
        {
            SceneManager.LoadScene("Main");
        }
	}
}
