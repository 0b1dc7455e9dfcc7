using UnityEngine;
using UnityEngine.UI;
using SylaLio;

[RequireComponent(typeof(Button))]

public class SocialMediaButton : MonoBehaviour
{
    [SerializeField]
    bool disableGo = true;
 
    [SerializeField]
    string _link;

    public string Link
    {
        get
        {
            return _link;
        }
        set 
        {
            // An empty link makes the button non-interactable and a filled one interactable. With
            // disableGo, an empty link also hides the whole object.
            _link = value;
            if(disableGo)
            {
                gameObject.SetActive(utils.IsFilled(_link));
            }
            GetComponent<Button>().interactable = utils.IsFilled(_link);
        }
    }

    void Awake()
    {
        Button button = GetComponent<Button>();

        button.interactable = utils.IsFilled(_link);

        button.onClick.AddListener(OpenURL);
    }

    void OpenURL()
    {
        // Clicks are ignored while the link is empty.
        if(utils.IsFilled(_link))
        {
            Application.OpenURL(Link);
        }
    }
}
