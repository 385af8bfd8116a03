/*
 * Provides persistent-data helpers and a loaded media buffer behind a lazily cached singleton.
 * Text records live as "<key>.txt" under Application.persistentDataPath and are copied from the
 * same name in streamingAssetsPath the first time they are checked; WriteData serialises them
 * through MiniJSON. Load is a coroutine that fetches a persistent-data file by URL, fills
 * VideoData or ImageData, and reports progress in status for callers to poll.
 */
using UnityEngine;
using System.Collections;

public class FileManager : MonoBehaviour {

	private static FileManager _instance = null;
    
    [HideInInspector] public byte[] VideoData;
    [HideInInspector] public byte[] ImageData;
    public enum STATUS { UNLOADED = 0, LOADING, LOADED };
    public STATUS status;

    /// <summary>
    /// Searches the scene on first use and caches the result. It returns null while no FileManager
    /// exists and searches again on the next access.
    /// </summary>
    public static FileManager Instance {
		get{
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(FileManager)) as FileManager;
			}
			
			return _instance;
		}

	}
    /// <summary>
    /// URL form for WWW; LocalPath names the same file as a plain path.
    /// </summary>
    public static string FilePath(string filename)
    {
        return "file://" + Application.persistentDataPath + "/" + filename;
    }
    public static string LocalPath(string filename)
    {
        return Application.persistentDataPath + "/" + filename;
    }
    public bool DataExists(string strDataKey)
    {
        string sSourceFile = Application.streamingAssetsPath + "/" + strDataKey + ".txt";
        string sTargetFile = Application.persistentDataPath + "/" + strDataKey + ".txt";
        // Copy over text file if not present in documents folder, just in case we're using a slightly older version than the sandbox editor
        if (!System.IO.File.Exists(sTargetFile) && System.IO.File.Exists(sSourceFile))
        {
            System.IO.File.Copy(sSourceFile, sTargetFile);

        }
        // False when the file exists in neither folder.
        return System.IO.File.Exists(sTargetFile);
    }
    public string ReadData(string strDataKey)
    {
        // null marks a missing record, unlike an empty file, which yields an empty string.
        if (!DataExists(strDataKey))
            return null;

        return System.IO.File.ReadAllText(Application.persistentDataPath + "/" + strDataKey + ".txt");
    }
    public void WriteData(string strDataKey, object data)
    {
        string strData = MiniJSON.JsonEncode(data);
        System.IO.File.WriteAllText(Application.persistentDataPath + "/" + strDataKey + ".txt", strData);

    }
    public IEnumerator Load(string filename, bool isVideo) {
        status = STATUS.LOADING;
        string filePath = FilePath(filename);

        Debug.Log("Loading file: " + filePath);
        WWW www = new WWW(filePath);
        
        while (!www.isDone) { yield return null; }

        // On failure the previous buffer is left untouched, so status, not the buffer, tells
        // whether this load worked.
        if (www.error != null) { 
            Debug.Log("Failed to Load file: "+www.error.ToString());
            status = STATUS.UNLOADED;
            yield break;
        }

        Debug.Log("Loaded");
        
        if (isVideo) VideoData = www.bytes;
        else ImageData = www.bytes;

        status = STATUS.LOADED;
    }
}
