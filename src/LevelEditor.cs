/*
 * Holds an inspector array of levels. Its context menu saves them to a binary file in Resources or
 * loads them back from the "levels" resource. In play mode, Start passes _levelToLoad to
 * LevelManager and loads the "piratebay" scene straight away.
 */
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;

public class LevelEditor : MonoBehaviour
{
    private static string _filePath = "/Resources/levels.bytes";

    [SerializeField]
    private int _levelToLoad;

    [SerializeField]
    private Level[] _level;

    void Start()
    {
        LevelManager.SetLevel(_levelToLoad);
        SceneManager.LoadScene("piratebay");
    }

    void Update()
    {
    }

    [ContextMenu("SAVE")]
    public void Save()
    {
        FileStream stream = new FileStream(Application.dataPath + _filePath, FileMode.Create);
        BinaryWriter bw = new BinaryWriter(stream);

        int count;
        if (_level != null)
        {
            count = _level.Length;
        }
        else
        {
            count = 0;
        }

        // The format is an int count followed by each level's own serialised data, which is the
        // order Load reads.
        bw.Write(count);

        for (int i = 0; i < count; i++)
        {
            _level[i].Save(bw);
        }

        bw.Close();
        stream.Close();
    }

    [ContextMenu("LOAD")]
    public void Load()
    {
        TextAsset asset = Resources.Load("levels") as TextAsset;
        Stream stream = new MemoryStream(asset.bytes);
        BinaryReader reader = new BinaryReader(stream);

        int count = reader.ReadInt32();

        Debug.Log("Levels:" + count);

        // A count of zero or less keeps the current array.
        if (count > 0)
        {
            _level = new Level[count];
            for (int i = 0; i < count; i++)
            {
                _level[i] = new Level();
                _level[i].Load(reader);
            }
        }

        reader.Close();
        stream.Close();

    }
}
