/*
 * Fills a small character card with a name, a sprite and a level line made of the localized level
 * label, a colon and the number.
 */
using UnityEngine;
using TMPro;

public class PlayerParamMenu : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI charaName;
    [SerializeField] TextMeshProUGUI charaLv;
    [SerializeField] SpriteRenderer charaImage;
    
    public void UpdateImage(Sprite sprite,string name, int level)
    {
        charaName.text = name;
        charaLv.text = Localize.Get("LV_KEY", Local.OTHER) + ":" + level;
        charaImage.sprite = sprite;
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
