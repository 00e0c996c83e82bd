/*
 * Keeps an in-game calendar that advances one day every timeFlow seconds unless isTimeStop is set.
 * Start restores year, month and day from PlayerPrefs and then starts the coroutine. GameManager
 * reads the three fields to display the date and to enable the audition in month 7, and it sets
 * isTimeStop before loading Stage1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeFlow : MonoBehaviour {
    /// <summary>
    /// Seconds per in-game day, passed to WaitForSeconds, which counts scaled time.
    /// </summary>
    public float timeFlow;
    public int year;
    public int month;
    public int day;
    /// <summary>
    /// Checked after each wait, so while it is set the coroutine keeps waking but the date does not
    /// change.
    /// </summary>
    public bool isTimeStop;
    // Use this for initialization
    void Start()
    {
        LoadTime();
        StartCoroutine(TimeLine());   
    }

    /// <summary>
    /// A stored 0 counts as missing because GetInt returns 0 for absent keys, so on a first run the
    /// fields keep their Inspector values. Exit.InitializeSave writes 7, 7 and 1 to these keys.
    /// </summary>
    void LoadTime()         // 이전의 데이터 불러옴
    {
        if (PlayerPrefs.GetInt("year") != 0)
        {
            year = PlayerPrefs.GetInt("year");
        }

        if (PlayerPrefs.GetInt("month") != 0)
        {
            month = PlayerPrefs.GetInt("month");
        }

        if (PlayerPrefs.GetInt("day") != 0)
        {
            day = PlayerPrefs.GetInt("day");
        }
    }

    /// <summary>
    /// The day is incremented first and then checked against the current month's length. Example:
    /// April 30 becomes day 31, which is more than 30, so the date rolls to May 1.
    /// </summary>
    IEnumerator TimeLine()  // 시간의 흐름
    { 
        while(true)
        {
            yield return new WaitForSeconds(timeFlow);
            if(!isTimeStop)
            {
                day += 1;   // 하루 지나감
                if (month > 12)
                {
                    year += 1;
                    month = 1;
                }

                if (month == 1)
                {
                    // Rollover happens once the new day is past the month's length.
                    if (day > 31)
                    {
                        month += 1;
                        day = 1;
                    }
                }
                else if (month == 2)
                {
                    // Any year divisible by 4 gets a 29-day February here. In year 8 February runs
                    // to the 29th; in year 7 it rolls over after the 28th.
                    if (year % 4 == 0)
                    {
                        if (day > 29)
                        {
                            month += 1;
                            day = 1;
                        }
                    }
                    else
                    {
                        if (day > 28)
                        {
                            month += 1;
                            day = 1;
                        }
                    }
                }
                else if (month == 3)
                {
                    if (day > 31)
                    {
                        month += 1;
                        day = 1;
                    }
                }
                else if (month == 4)
                {
                    if (day > 30)
                    {
                        month += 1;
                        day = 1;
                    }
                }
                else if (month == 5)
                {
                    if (day > 31)
                    {
                        month += 1;
                        day = 1;
                    }
                }
                else if (month == 6)
                {
                    if (day > 30)
                    {
                        month += 1;
                        day = 1;
                    }
                }
                else if (month == 7)
                {
                    if (day > 31)
                    {
                        month += 1;
                        day = 1;
                    }
                }
                else if (month == 8)
                {
                    if (day > 31)
                    {
                        month += 1;
                        day = 1;
                    }
                }
                else if (month == 9)
                {
                    if (day > 30)
                    {
                        month += 1;
                        day = 1;
                    }
                }
                else if (month == 10)
                {
                    if (day > 31)
                    {
                        month += 1;
                        day = 1;
                    }
                }
                else if (month == 11)
                {
                    if (day > 30)
                    {
                        month += 1;
                        day = 1;
                    }
                }
                else
                {
                    // Any month not matched above ends up here, including 12: after the 31st, the
                    // date becomes January 1 of the next year.
                    if (day > 31)
                    {
                        year += 1;
                        month = 1;
                        day = 1;
                    }
                }
            }
        }
    }
}
