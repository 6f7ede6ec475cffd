/*
 * Edits an array of hazard sets in the inspector and stores them as one binary file in the
 * project's Resources folder. Save writes a count and then each set. Load reads that data back
 * through the "hazardsets" resource and replaces the array only when the count is positive.
 */
using UnityEngine;
using System.IO;

public class HazardSetEditor : MonoBehaviour
{
    [SerializeField]
    private HazardSet[] HazardSets;

    private static string _filePath = "/Resources/hazardsets.bytes";

    void Start()
    {
    }

    void Update()
    {
    }

    public void Save()
    {
        // FileMode.Create overwrites any existing file at this path under Application.dataPath.
        FileStream stream = new FileStream(Application.dataPath + _filePath, FileMode.Create);
        BinaryWriter bw = new BinaryWriter(stream);

        int count;
        if (HazardSets != null)
        {
            count = HazardSets.Length;
        }
        else
        {
            count = 0;
        }

        bw.Write(count);

        for (int i = 0; i < count; i++)
        {
            HazardSets[i].Save(bw);
        }

        bw.Close();
        stream.Close();
    }

    public void Load()
    {
        TextAsset asset = Resources.Load("hazardsets") as TextAsset;
        Stream stream = new MemoryStream(asset.bytes);
        BinaryReader reader = new BinaryReader(stream);

        int count = reader.ReadInt32();

        if (count > 0)
        {
            HazardSets = new HazardSet[count];
            for (int i = 0; i < count; i++)
            {
                HazardSets[i] = new HazardSet();
                HazardSets[i].Load(reader);
            }
        }

        reader.Close();
        stream.Close();

    }
}
