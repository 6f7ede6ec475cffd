/*
 * Loads the skin list asset from Resources and tracks which skins are unlocked. Load builds the
 * flags: skin 0 is marked unlocked, and each other skin is unlocked by a stored flag of 1 or a
 * cost of 0. Save writes every flag back to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SkinData
{
    public int Skin;
    public int Cost;
    public CellShapeList.SHAPE Shape = CellShapeList.SHAPE.SKIN_CIRCLE;
}

public class SkinDataBase :  ScriptableObject
{
    [SerializeField]
    public List<SkinData> Skins;
}

public class SkinLocker
{
    public static SkinDataBase Skins;

    private static string _path = "Assets/Resources/Skins.asset";
    
    public static bool[] Unlocked;

    public static void Load()
    {
        Skins = Resources.Load<SkinDataBase>("Skins");

        Unlocked = new bool[Skins.Skins.Count];
        Unlocked[0] = true;
        for (int i = 1; i < Unlocked.Length; i++ )
        {
            Unlocked[i] = PlayerPrefs.GetInt("SKIN_UNLOCKED_" + i, 0) == 1 || Skins.Skins[i].Cost == 0;
        }
    }

    public static void Save()
    {
        for (int i = 0; i < Unlocked.Length; i++)
        {
            PlayerPrefs.SetInt("SKIN_UNLOCKED_" + i, Unlocked[i] ? 1 : 0);
        }
    }


}
