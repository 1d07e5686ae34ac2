/*
 * Orders level prefabs and splits them into worlds. AutoFill loads allLevels from Resources,
 * AutoSetting sorts them by color count, PushInWorlds slices the list into worlds of levelsInWorld
 * each, and InstantiateAll lays copies out in the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelsBase : MonoBehaviour {
	
	public int levelsInWorld;
    public List<LevelProps> allLevels;
    public List<WorldProperties> worlds;
    public int toRemove;
    List<LevelProps> sortedLevels;
    int[] scores = new int[1];
    
    public void AutoSetting()
    {
        // A level's score counts the nonzero red, green and blue channels over all its materials,
        // so one pure red and one yellow material score 1 + 2 = 3.
        scores = new int[allLevels.Count];
        for(int i = 0; i < allLevels.Count; i++)
        {
        	for(int j = 0; j < allLevels[i].materialsCount; j++)
        	{
        		scores[i] += allLevels[i].materials[j].color.r > 0 ? 1 : 0;
        		scores[i] += allLevels[i].materials[j].color.g > 0 ? 1 : 0;
        		scores[i] += allLevels[i].materials[j].color.b > 0 ? 1 : 0;
        	}
        }
        
        sortedLevels = new List<LevelProps>();
        List<int> sortedNums = new List<int>();
        
       while(sortedNums.Count < scores.Length)
        {
        	// Selection sort: each pass picks the lowest unused score, and the strict comparison
        	// keeps the earlier level on ties, so scores [3, 1, 3] give order 1, 0, 2. Only scores
        	// below 100 can be picked.
        	int minValue = 100;
        	int minIndex = 0;
        	
        
        	for(int i = 0; i < scores.Length; i++)
	        {
	        	if(minValue > scores[i] && !sortedNums.Contains(i))
	        	{
	        		minValue = scores[i];
	        		minIndex = i;
	        	}
	        }
	        sortedNums.Add(minIndex);
	    }
        
        //Sorting
        for(int i = 0; i < sortedNums.Count; i++)
        {
        	sortedLevels.Add(allLevels[sortedNums[i]]);
        }
        
        allLevels = sortedLevels;
    }
    
    public void InstantiateAll()
    {
        for(int i = 0; i < allLevels.Count; i++)
        {
            // Copies go in a row along x, 1.5 units apart at height 20.
            Instantiate(allLevels[i].gameObject, new Vector3(i * 1.5f, 20, 0), Quaternion.identity);
        }
    }
    
    public void PushInWorlds()
    {
        // Ceiling of count over levelsInWorld: 25 levels at 10 per world need 3 worlds, the last
        // holding 5. A levelsInWorld of 0 throws.
        int need = allLevels.Count % levelsInWorld == 0 ? allLevels.Count / levelsInWorld : allLevels.Count / levelsInWorld + 1;
        foreach(WorldProperties w in worlds)
        	w.levels.Clear();
       
        for(int i = 0; i < need; i++)
        {
            if(i > worlds.Count - 1)
            {
                worlds.Add(new WorldProperties());
            }
            worlds[i].levels = new List<LevelProps>();
            for(int j = 0; j < levelsInWorld; j++)
            {
                if(i * levelsInWorld + j > allLevels.Count - 1)
                {
                    break;
                }
                worlds[i].levels.Add(allLevels[i * levelsInWorld + j]);
            }
        }
        while(worlds.Count > need)
        {
            worlds.Remove(worlds[worlds.Count - 1]);
        }
    }
    
    public void AutoFill()
    {
        // Replaces allLevels with every LevelProps found on prefabs under Resources/Prefabs/All,
        // in load order.
        LevelProps[] levels = Resources.LoadAll<LevelProps>("Prefabs/All");
        allLevels.Clear();
        foreach(LevelProps p in levels)
        {
            allLevels.Add(p);
        }
    }
}

[System.Serializable]
public class WorldProperties
{
    public string worldName;
    public int starsToOpen;
    public List<LevelProps> levels;
}

public class ColorPack
{
	public float red;
	public float green;
	public float blue;
}
