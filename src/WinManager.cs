/*
 * Plays a victory clip through the scene's BGMPlayer, then after two seconds lets a mouse click
 * load the Title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinManager : MonoBehaviour {
    bool isEnding;
        
    void Start () {
        GameObject.Find("BGMPlayer").GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("PassAllPass"));
        Invoke("EndingOn", 2f);
	}
	
	void Update () {
		if(isEnding && Input.GetMouseButtonDown(0))
        {
            SceneManager.LoadScene("Title");
        }
	}

    void EndingOn()
    {
        isEnding = true;
    }
}
