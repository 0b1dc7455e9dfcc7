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
            // With disableGo, an empty link hides the whole object and a filled one also makes the
            // button interactable. Otherwise only the button is made non-interactable.
            _link = value;
            if(disableGo)
            {
                gameObject.SetActive(utils.IsFilled(_link));
                GetComponent<Button>().interactable = utils.IsFilled(_link);
            }
            else 
            {
                GetComponent<Button>().interactable = utils.IsFilled(_link);
            }
        }
    }

    void Awake()
    {
        Button t = GetComponent<Button>();

        t.interactable = utils.IsFilled(_link);

        t.onClick.AddListener(OpenURL);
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
