using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Reads and writes a single binary save file in persistentDataPath.
/// </summary>
public static class SaveSystem
{
    // Save Game, pretty self explanitory, save the shit in player handler
    public static void SaveGame(PlayerHandler PH)
    {
        // create binary formatter
        BinaryFormatter formatter = new BinaryFormatter();

        // Create file path, game.grog to store stuff
        string path = Application.persistentDataPath + "/game.grog";
        // open that path
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            // wtite to our sdaveData, usess ur payer handler
            SaveData data = new SaveData(PH);

            // Write dai data
            formatter.Serialize(stream, data);
        }
    }

    // load save
    public static SaveData LoadSave()
    {
        // grab path
        string path = Application.persistentDataPath + "/game.grog";

        // if the path is correct then...
        if (File.Exists(path))
        {
            // make binary formatter, only reading the save data types
            BinaryFormatter formatter = new BinaryFormatter();
            // Limits what may be rebuilt from the file to the types IsAllowed accepts.
            formatter.Binder = new SaveDataBinder();
            // open File
            using (FileStream stream = new FileStream(path, FileMode.Open))
            {
                // if a us is to empty just get out of hear
                if(stream.Length == 0){ 
                    // An empty file counts as having no save, which leads to a fresh start.
                    return null; 
                }
                // Read shit
                SaveData data = formatter.Deserialize(stream) as SaveData;
                // return the data, its data, so return it 
                return data;

            }

        }
        // in case we havent found the file yet, output for console 
        else
        {
            Debug.Log("Save File not found in" + path);
            return null;
        }
    }

    // Only lets the save data and simple value types through when reading the save
    sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // An unknown type or a disallowed one throws, so loading fails instead of building it.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type != null && IsAllowed(type))
            {
                return type;
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }

        static bool IsAllowed(Type type)
        {
            if (type == typeof(SaveData) || type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime))
            {
                return true;
            }
            if (type.IsArray)
            {
                // Arrays and lists are allowed only when their element type is also allowed.
                return IsAllowed(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsAllowed(type.GetGenericArguments()[0]);
            }
            return false;
        }
    }
}
