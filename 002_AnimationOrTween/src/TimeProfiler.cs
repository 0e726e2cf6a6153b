/*
 * Accumulates wall-clock timings per name in a static dictionary. StartProfile stamps a start
 * time. EndProfile adds the elapsed seconds to the total, raises the maximum if needed and counts
 * one iteration. LogResults prints every entry. Calls for one name must pair up, and a nested
 * start with the same name overwrites the pending start time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class TimeProfiler
{
    class ProfileInfo
    {
        public DateTime StartTime;
        public double TotalTime;
        /// <summary>
        /// Average in seconds; with zero iterations (started but never ended) 0/0 gives NaN.
        /// </summary>
        public float AverageTime { get { return (float)(TotalTime / Iterations); } }
        public float MaxTime;
        public int Iterations;
    }

    private static Dictionary<string, ProfileInfo> _profiles;

    static TimeProfiler()
    {
        _profiles = new Dictionary<string, ProfileInfo>();
    }

    public static void StartProfile(string name)
    {
        if (_profiles.ContainsKey(name) == false)
            _profiles.Add(name, new ProfileInfo());
        ProfileInfo info = _profiles[name];
        info.StartTime = DateTime.Now;
    }

    public static void Profile(string name, Action action)
    {
        StartProfile(name);
        action();
        EndProfile(name);
    }

    public static void EndProfile(string name)
    {
        // Throws KeyNotFoundException if StartProfile was never called for this name.
        ProfileInfo profileInfo = _profiles[name];

        TimeSpan delta = DateTime.Now - profileInfo.StartTime;
        // Milliseconds become seconds, so 250 ms gives 0.25.
        float deltaSec = (float)(delta.TotalMilliseconds / 1000.0);

        profileInfo.TotalTime += deltaSec;
        if(deltaSec > profileInfo.MaxTime)
            profileInfo.MaxTime = deltaSec;
        profileInfo.Iterations++;
    }

    public static void LogResults()
    {
        foreach (string key in _profiles.Keys)
        {
            ProfileInfo profileInfo = _profiles[key];
            Debug.Log("Profiler name = " + key + " total time = " + profileInfo.TotalTime + " iterations = " + profileInfo.Iterations
                + " average time = " + profileInfo.AverageTime + " max time = " + profileInfo.MaxTime);
        }
    }
}
