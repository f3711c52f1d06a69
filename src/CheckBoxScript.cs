/*
 * Toggle button backed by an int preference, where 0 means unset and uses checkedByDefault, 1
 * means checked and 2 means unchecked. On enable and on each click it sends functionName, with
 * itself as argument, to target (its own GameObject when unset) and swaps the sprite's suffix.
 */
using UnityEngine;

public class CheckBoxScript : MonoBehaviour 
{
    public string pref;
    public bool checkedByDefault;
    
    public GameObject target;
    public string functionName;
    public UISprite sprite;

    public string spriteRoot; // computed in Awake
    public bool isChecked; // computed in OnEnable

    public string suffix1;
    public string suffix2;

    static UIManager manager;
    DelayedPref preference;

    void Awake() 
    {
        if (manager == null) 
        {
            manager = FindObjectOfType(typeof(UIManager)) as UIManager;
        }
        preference = Common.GetPref(pref);
        spriteRoot = sprite == null ? string.Empty : sprite.spriteName;
        // spriteRoot drops any _ON/_OFF style suffix; suffix1 and suffix2 then stand for the
        // checked and unchecked sprites.
        spriteRoot = Common.suffixesImageName(spriteRoot, out suffix1, out suffix2);
    }
    
    void OnEnable() 
    {
        int v = preference.v;
        isChecked = v == 0 ? checkedByDefault : (v == 1);
        Send();
        if (sprite != null) sprite.spriteName = spriteRoot + ( isChecked ? suffix1 : suffix2 );
    }
    
    void OnClick() 
    {
        isChecked = !isChecked;
        // Stores 1 or 2, never 0, so the default no longer applies after the first click.
        preference.v = (isChecked ? 1 : 2);
        Send();
        manager.PlayBtnSound(KindOfSound.NormalBtn);
        if (sprite != null) sprite.spriteName = spriteRoot + ( isChecked ? suffix1 : suffix2 );
    }
    
    void Send() 
    {
        if (string.IsNullOrEmpty(functionName)) return;
        if (target == null) target = gameObject;
        target.SendMessage(functionName, this, SendMessageOptions.DontRequireReceiver);
    }
}
