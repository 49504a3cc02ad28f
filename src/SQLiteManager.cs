/*
 * Keeps one SQLiteAsync per name in a scene-persistent singleton. Instance reuses a GameObject
 * named SQLiteManager or creates one, adding this component if it is missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SQLiteManager : MonoBehaviour
{
    private SQLiteManager() { }

    private Dictionary<string, SQLiteAsync> dbs = new Dictionary<string, SQLiteAsync>();

    public SQLiteAsync GetSQLiteAsync(string name)
    {
        // The first request for a name creates its SQLiteAsync, and later requests return that
        // same object.
        if (dbs.ContainsKey(name) == false)
        {
            dbs[name] = new SQLiteAsync();
        }

        return dbs[name];
    }

    #region Singleton

    static SQLiteManager instance;

    public static SQLiteManager Instance
    {
        get
        {
            if (instance == null)
            {
                var obj = GameObject.Find("SQLiteManager");
                if (obj == null) { obj = new GameObject("SQLiteManager"); }
                instance = obj.GetComponent<SQLiteManager>();
                if (instance == null) { instance = obj.AddComponent<SQLiteManager>(); }
            }
            return instance;
        }
    }

    #endregion

    #region EventCallback

    private void Start()
    {
        // Keeps the object, and with it the dictionary of databases, alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    #endregion
}
