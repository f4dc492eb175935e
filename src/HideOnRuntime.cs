using UnityEngine;


/// <summary>
/// Script used to turn off and disable game objects in the inspector.
/// Used mostly for set decoration in the editor or to keep game objects in there for testing - remains inactive in play mode.
/// </summary>
public class HideOnRuntime : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Runs on the first frame in play mode. The object stays visible and editable in the
        // editor.
        this.gameObject.SetActive(false);
    }

}
