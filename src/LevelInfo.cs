/*
 * Describes one level (prefab, display number, name and medal time limits) and persists its
 * progress through SecurePlayerPrefs under keys built from its name. Every property reads or
 * writes storage on each access, with nothing cached. Two levels with the same name therefore
 * share their saved progress.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LevelInfo
{
    /// <summary>
    /// Awards are stored by member name, so reordering these members does not change saved values.
    /// </summary>
    public enum AwardType
    {
        None,
        Gold,
        Silver,
        Bronze
    }

    /// <summary>
    /// For a level named "Intro" this gives "level-Intro-completed".
    /// </summary>
    private const string completedKey = "level-{0}-completed";
    private const string playedKey = "level-{0}-player";
    private const string awardKey = "level-{0}-award";
    private const string bestTimeKey = "level-{0}-besttime";

    public string number;
    public string name;
    public GameObject prefab;
    public bool hasLeaderboards;

    /// <summary>
    /// Set by the LevelCollection indexer and by LevelManager.AddContent.
    /// </summary>
    [NonSerialized]
    public LevelCollection levelCollection;

    public float timeLimitGold = 3;
    public float timeLimitSilver = 6;
    public float timeLimitBronze = 9;

    public bool Completed
    {
        get
        {
            // Stored as 1 or 0, and a missing key reads as 0, meaning false.
            return SecurePlayerPrefs.GetInt(string.Format(completedKey, name), 0) == 1;
        }
        set
        {
            SecurePlayerPrefs.SetInt(string.Format(completedKey, name), value ? 1 : 0);
        }
    }

    public bool Played
    {
        get
        {
            return SecurePlayerPrefs.GetInt(string.Format(playedKey, name), 0) == 1;
        }
        set
        {
            SecurePlayerPrefs.SetInt(string.Format(playedKey, name), value ? 1 : 0);
        }
    }

    public float BestTime
    {
        get
        {
            // Reads 0 when no time has been stored.
            return SecurePlayerPrefs.GetFloat(string.Format(bestTimeKey, name), 0f);
        }
        set
        {
            SecurePlayerPrefs.SetFloat(string.Format(bestTimeKey, name), value);
        }
    }

    public AwardType Award
    {
        get
        {
            string awardstring = SecurePlayerPrefs.GetString(string.Format(awardKey, name), AwardType.None.ToString());
            // A missing key yields "None", while a stored string that is not a member name makes
            // Enum.Parse throw.
            return (AwardType)Enum.Parse(typeof(AwardType), awardstring);
        }
        set
        {
            SecurePlayerPrefs.SetString(string.Format(awardKey, name), value.ToString());
        }
    }
}
