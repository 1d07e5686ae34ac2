/*
 * Holds the edit-mode setup of one level prefab: its model's materials and their slot numbers,
 * help material pairs, button and background colors, and medal thresholds. SetAutomaticly fills
 * the material data from the model, SaveChanges refreshes slot numbers after edits, and the rest
 * adjust colors on materials or scene objects.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelProps : MonoBehaviour {
    
    public const float step = 0.039215688f;
    
    public string levelName;
    public GameObject model;
    [HideInInspector]
    public Material[] materials = new Material[10];
    [HideInInspector]
    public int materialsCount;
    [HideInInspector]
    public Material[] helpMaterialsTo = new Material[10];
    [HideInInspector]
    public Material[] helpMaterialsFrom = new Material[10];
    [HideInInspector]
    public int[] materialsNums = new int[10];
    [HideInInspector]
    public int[] helpMaterialsNumsFrom = new int[10];
    [HideInInspector]
    public int[] helpMaterialsNumsTo = new int[10];
    [HideInInspector]
    public int[] differents = new int[10];
    [HideInInspector]
    public int helpMaterialsCount;
    [HideInInspector]
    public Color backgroundColor = Color.white;
    [HideInInspector]
    public int mainColorNum;
    public Color colorForButton1 = Color.white;
    public Color colorForButton2 = Color.white;
    public float distance;
    public float scalePlus;
    public int p_bronze = 50;
    public int p_silver = 60;
    public int p_gold = 70;
    
    /// <summary>
    /// Returns the first slot whose material name starts with mat's name, so "Red" matches "Red
    /// (Instance)" but also "Red2"; with slots "Red2", "Red", a lookup of "Red" returns 0. Returns
    /// -1 with an error log if nothing matches.
    /// </summary>
    public int GetMaterialNumerInModel(Material mat)
    {
        for(int i = 0; i < model.GetComponent<MeshRenderer>().sharedMaterials.Length; i++)
        {
            if(model.GetComponent<MeshRenderer>().sharedMaterials[i].name.StartsWith(mat.name))
            {
                return i;
            }
        }
        Debug.LogError("MATERIAL " + mat.name + " IS NOT EXISTS");
        return -1;
    }
    
    public void SetAutomaticly()
    {
        if(model == null)
            model = transform.GetChild(0).gameObject;
        levelName = name;
        materials = model.GetComponent<MeshRenderer>().sharedMaterials;
        mainColorNum = GetMaterialNumerInModel(materials[0]);
        materialsCount = materials.Length;
        
        for(int i = 0; i < materialsCount; i++)
        {
            materialsNums[i] = GetMaterialNumerInModel(materials[i]);
        }
    }
    
    public void SetButtonColors()
    {
        // Multiplying a Color by 2 doubles alpha too, and channels can exceed 1.
        colorForButton1 = materials[0].color * 2;
        if(materialsCount > 1)
            colorForButton2 = materials[1].color * 2;
        else colorForButton2 = materials[0].color * 2;
    }
    
    public void RecalculateColors()
    {
        // c.a stays 1 and is never rounded, so every material ends up fully opaque.
        Color c = Color.white;
        for(int i = 0; i < model.GetComponent<MeshRenderer>().sharedMaterials.Length; i++)
        {
            // Snaps each channel to the nearest multiple of step: 0.05 / step is about 1.27, which
            // rounds to 1, giving step. Changes go to the shared material assets, so every object
            // using them changes.
            c.r = Mathf.RoundToInt(model.GetComponent<MeshRenderer>().sharedMaterials[i].color.r / step) * step;
            c.g = Mathf.RoundToInt(model.GetComponent<MeshRenderer>().sharedMaterials[i].color.g / step) * step;
            c.b = Mathf.RoundToInt(model.GetComponent<MeshRenderer>().sharedMaterials[i].color.b / step) * step;
            model.GetComponent<MeshRenderer>().sharedMaterials[i].color = c;
        }
    }
    
    public void SaveChanges()
    {
        for(int i = 0; i < helpMaterialsCount; i++)
        {
            if(helpMaterialsTo[i] != null && helpMaterialsFrom[i] != null)
            {
                helpMaterialsNumsTo[i] = GetMaterialNumerInModel(helpMaterialsTo[i]);
                helpMaterialsNumsFrom[i] = GetMaterialNumerInModel(helpMaterialsFrom[i]);
            }
        }
        for(int i = 0; i < materialsCount; i++)
        {
            materialsNums[i] = GetMaterialNumerInModel(materials[i]);
        }
    }
    
    public void SetColor(Color clr)
    {
        FindObjectOfType<DinamicBackground>().GetComponent<SpriteRenderer>().color = clr;
        backgroundColor = clr;
    }
    
    public void TestStartButton()
    {
        GameObject start = GameObject.Find("btn_start");
        if(start != null)
        {
            start.GetComponent<SpriteRenderer>().color = colorForButton1;
            start.transform.GetChild(0).GetComponent<SpriteRenderer>().color = colorForButton2;
        }
    }
}
