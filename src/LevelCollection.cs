/*
 * Groups an ordered list of LevelInfo entries with the content packs that include it, and derives
 * lock, visibility and progress from them. Lock and hidden states hold only when every pack is
 * locked or hidden, so a collection with no packs counts as both. The indexer stamps the
 * back-reference onto each entry it returns. The progress counters read each level's saved state
 * on every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelCollection : MonoBehaviour
{
	public enum Identifier
	{
	  Unknown,
	  Demo,
	  Tutorials,
      LevelPack1,
      LevelPack2,
      LevelPack3,
      LevelPack4,
      LevelPack5,
      LevelPack6,
      ImpossiballPack,
      ImpeccaballPack,
      IncrediballPack,
	  DLC
	};

    public Identifier identifier;

    public string title;
    public string[] prerequisites;
    public Vector2 position;

    /// <summary>
    /// LevelManager.AddContent appends each pack whose list includes this collection, so one
    /// collection can belong to several packs.
    /// </summary>
    public List<ContentPack> packs = new List<ContentPack>();

    [SerializeField]
    public List<LevelInfo> levels = new List<LevelInfo>();

    public Texture[] startSplash;
    public Texture endSplash; 
    public ContentPack linkBuy;

    public bool IsLocked
    {
        get
        {
            // One unlocked pack is enough to unlock the collection, and an empty list falls
            // through to true.
            foreach (ContentPack pack in packs) {
                if (!pack.IsLocked) {
                    return false;
                }
            }
            return true;
        }
    }

    public bool IsHidden
    {
        get
        {
            foreach (ContentPack pack in packs) {
                if (!pack.IsHidden) {
                    return false;
                }
            }
            return true;
        }
    }

    public LevelInfo this[int index] 
    {
    	get 
        {
    		LevelInfo info = levels[index];
    		// levelCollection is NonSerialized on LevelInfo, so the back-reference is set on each
    		// access rather than relied on from saved data.
    		info.levelCollection = this;
    		return info;
    	}
    }

    public int Length { get { return levels.Count; } }

    /// <summary>
    /// LevelInfo does not override Equals, so this matches by reference and returns -1 for an entry
    /// not in this list.
    /// </summary>
    public int IndexOf(LevelInfo level)
    {
    	return levels.IndexOf(level);
    }

    public void Add(LevelInfo item)
    {
        levels.Add(item);
    }

	public int Progress
	{
		get
		{
			int progressCount = 0;
			for (int i = 0; i < levels.Count; i++) 
			{
				if (levels[i].Completed) 
				{
					progressCount++;
				}
			}
			return progressCount;
		}
	}

    public int ProgressMedals
    {
        get
        {
            int progressMedalsCount = 0;
            for (int i = 0; i < levels.Count; i++)
            {
                // Counts any award except None: for awards Gold, None and Bronze the result is 2.
                if (levels[i].Award == LevelInfo.AwardType.Bronze || levels[i].Award == LevelInfo.AwardType.Silver || levels[i].Award == LevelInfo.AwardType.Gold)
                {
                    progressMedalsCount++;
                }
            }
            return progressMedalsCount;
        }
    }

    public int LevelsPlayed
    {
        get
        {
            int levelsPlayed = 0;
            for (int i = 0; i < levels.Count; i++)
            {
                // A level that was played but never completed is not counted.
                if (levels[i].Played && levels[i].Completed)
                {
                    levelsPlayed++;
                }
            }
            return levelsPlayed;
        }
    }

    public bool CompletedWithMedals
    {
        get
        {
            Debug.Log("Completed with Medals was called. Levelpack: " + this.name + " value is: " + (ProgressMedals == levels.Count));
            // An empty collection gives 0 == 0 and counts as completed, as does Completed below.
            return ProgressMedals == levels.Count;
        }
    }

    public bool Completed
	{
		get 
		{
			return Progress == levels.Count;
		}
    }

}
