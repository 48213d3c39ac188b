using UnityEngine;

public class ChatCreat : MonoBehaviour
{
    public GameObject flaotChat;
    public GameObject textAlert;

    // Start is called before the first frame update
    void Start()
    {
        // Creates the floating chat icon only once across scenes, matched by the name Unity gives
        // to clones of that prefab.
        if (GameObject.Find("FloatingChatIcon(Clone)") == false)
        {
            var go = Instantiate(Resources.Load<GameObject>("Prefab/FloatingChatIcon"));
            DontDestroyOnLoad(go);
        }
    }
}
