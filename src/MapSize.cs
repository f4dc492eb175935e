using UnityEngine;

/// <summary>
/// Script holds the size of the Ralmevik figure and is used by other scripts like MapGen. Only used in the "Space" Scene.
/// </summary>
public class MapSize : MonoBehaviour
{
    /// <summary>
    /// Plain value holder. Nothing in this class reads or changes mapSize.
    /// </summary>
    public int mapSize;

}
