/*
 * Handles two keyboard shortcuts each frame: Escape quits the application, and Z resets the saved
 * progress and then quits.
 */
using System.Collections.Generic;
using UnityEngine;

public class Exit : MonoBehaviour
{
    List<GameObject> list = new List<GameObject>();

    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if(Input.GetKeyDown(KeyCode.Z))
        {
            InitializeSave();
        }
    }

    /// <summary>
    /// Writes the starting stats and the date 7/7/1 under the PlayerPrefs keys that
    /// GameManager.LoadStat and TimeFlow.LoadTime read, so the next launch starts from these
    /// values.
    /// </summary>
    public void InitializeSave()     // 데이터 초기화
    {
        PlayerPrefs.SetInt("jjam", 100); // 짬
        PlayerPrefs.SetInt("vibe", 100); // 바이브
        PlayerPrefs.SetInt("laugh", 100); // 에x3
        PlayerPrefs.SetInt("confidence", 100); // 자신감
        PlayerPrefs.SetInt("year", 7); // 연도
        PlayerPrefs.SetInt("month", 7); // 월
        PlayerPrefs.SetInt("day", 1); // 일
        PlayerPrefs.SetInt("isFail", 0);
        Application.Quit();
    }
}
