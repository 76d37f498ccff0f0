/*
 * Reads and writes whole text files under Application.persistentDataPath. Any exception is caught
 * and logged, so callers get a bool for success rather than an exception.
 */
using System;
using System.IO;
using UnityEngine;

public class FileManager : MonoBehaviour
{
    public static bool WriteToFile(string FileName, string FileContents)
    {
        string fullPath = Path.Combine(Application.persistentDataPath, FileName);

        try
        {
            File.WriteAllText(fullPath, FileContents);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("Failed to write to {0} with exception {1}", fullPath, e));
        }

        return false;
    }


    public static bool LoadFromFile(string FileName, out string result)
    {
        string fullPath = Path.Combine(Application.persistentDataPath, FileName);

        try
        {
            result = File.ReadAllText(fullPath);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("Failed to read from {0} with exception {1}", fullPath, e));
        }

        // A failed read falls through to here, so result is an empty string and the method returns
        // false; the load helpers in Inventory and SettingsMenu check that bool before parsing.
        result = "";
        return false;
    }
}
