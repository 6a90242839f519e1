using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Game clock: sends a heart beat about ten times a second to every registered component while
/// the game is not paused, and answers the bonus stage screen's day check and countdown.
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

    // The bonus stage's countdown: time left until its next free entries (refreshTime o'clock).
    private TimeSpan UntilRefresh()
    {
        DateTime now = DateTime.Now;
        DateTime next = now.Date.AddHours(MainUI.levelEx.refreshTime);
        if (next <= now) next = next.AddDays(1);
        return next - now;
    }

    public int GetSystemTimeNowHour()
    {
        return UntilRefresh().Hours;
    }

    public int GetSystemTimeNowMinute()
    {
        return UntilRefresh().Minutes;
    }

    public int GetSystemTimeNowSecond()
    {
        return UntilRefresh().Seconds;
    }

    /// <summary>
    /// True on the first call of a new bonus day (days begin at refreshTime o'clock) compared with
    /// the date kept in the save; the save then keeps that day.
    /// </summary>
    public bool GetSystemTimeNowDayToSaveLevExTime()
    {
        GameArchive arc = Main.archiveMgr.currArchive.gameArc;
        DateTime today = DateTime.Now.AddHours(-MainUI.levelEx.refreshTime).Date;
        if (arc.date.Date != today)
        {
            arc.date = today;
            Main.archiveMgr.SaveArchive();
            return true;
        }
        return false;
    }
}
