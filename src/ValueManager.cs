/*
 * Persists game values through ObscuredPrefs: each saver struct holds only a key and a default, so
 * copies of it still read and write the same stored value. ValueManager keeps the last cleared
 * stage number.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

[Serializable]
public struct IntSaver
{
    [SerializeField]
    string SaveName;
    [SerializeField]
    int DeafaultValue;

    public int GetValue()
    {
        return ObscuredPrefs.GetInt(SaveName, DeafaultValue);
    }
    public void SetValue(int v)
    {
        ObscuredPrefs.SetInt(SaveName, v);
    }

    /// <summary>
    /// Read-modify-write: with nothing stored and default 0, PlusValue(1) stores 1.
    /// </summary>
    public void PlusValue(int toPlus)
    {
        ObscuredPrefs.SetInt(SaveName, GetValue()+toPlus);
    }
}
[Serializable]
public struct BoolSaver
{
    [SerializeField]
    public string SaveName;
    [SerializeField]
    public bool DeafaultValue;
    public bool GetValue()
    {
        return ObscuredPrefs.GetBool(SaveName, DeafaultValue);
    }

    public void SetValue(bool v)
    {
        ObscuredPrefs.SetBool(SaveName, v);
    }
}

public class ValueManager : Singleton<ValueManager>
{
    public IntSaver lastClearStageNumberSaver;

    public void LastClearStageNumberPlus()
    {
        lastClearStageNumberSaver.PlusValue(1);
    }
}
