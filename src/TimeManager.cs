using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Game clock: sends a heart beat about ten times a second to every registered component while
/// the game is not paused, and answers the wall-clock questions of the bonus stage screen.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public const float beatInterval = 0.1f;

    public bool _pauseGame;

    private uint heartBeat;
    private float accTime;
    private List<IHeartBeat> components = new List<IHeartBeat>();

    public void registComponent(IHeartBeat comp)
    {
        if (comp != null && !components.Contains(comp))
            components.Add(comp);
    }

    public void removeComponent(IHeartBeat comp)
    {
        components.Remove(comp);
    }

    public uint getHeartBeat()
    {
        return heartBeat;
    }

    void Update()
    {
        if (_pauseGame) return;
        accTime += Time.deltaTime;
        while (accTime >= beatInterval)
        {
            accTime -= beatInterval;
            heartBeat++;
            // Handlers may register or remove components, so a copy is walked.
            IHeartBeat[] list = components.ToArray();
            for (int i = 0; i < list.Length; i++)
            {
                if (_pauseGame) break;
                if (list[i] != null && components.Contains(list[i]))
                    list[i].handleHeartBeat(heartBeat);
            }
        }
    }

    public int GetSystemTimeNowHour()
    {
        return DateTime.Now.Hour;
    }

    public int GetSystemTimeNowMinute()
    {
        return DateTime.Now.Minute;
    }

    public int GetSystemTimeNowSecond()
    {
        return DateTime.Now.Second;
    }

    /// <summary>
    /// True on the first call of a new day compared with the date kept in the save; the save then
    /// keeps today's date.
    /// </summary>
    public bool GetSystemTimeNowDayToSaveLevExTime()
    {
        GameArchive arc = Main.archiveMgr.currArchive.gameArc;
        DateTime today = DateTime.Now.Date;
        if (arc.date.Date != today)
        {
            arc.date = today;
            Main.archiveMgr.SaveArchive();
            return true;
        }
        return false;
    }
}
