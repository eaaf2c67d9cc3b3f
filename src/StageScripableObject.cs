using UnityEngine;

/// <summary>
/// One spot-the-difference puzzle: its stages in play order. The first stage gives the title,
/// the clear id and the lobby button index.
/// </summary>
public class StageScripableObject : ScriptableObject
{
    public Stage[] stages;
}

[System.Serializable]
public class Stage
{
    public string name;
    public string id;
    public int index;
    public float lossTime;
}
