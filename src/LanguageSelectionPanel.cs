using UnityEngine;

using UnityEngine.UI;

public class LanguageSelectionPanel : NormalPanel
{

    new void OnEnable()
    {
        base.OnEnable();

        // The button group is static and filled once from the first panel enabled, then reused by
        // later panels.
        if( SelectionButton.group == null )
        {
            SelectionButton.group = transform.GetComponentsInChildren<SelectionButton>();
        }

        foreach( SelectionButton btn in SelectionButton.group )
        {            
            // Button object names must equal the language codes for the current one to be marked.
            if( btn.name == DalmeRex.LocalizedText.CurrentLanguage )
            {
                btn.OnSelect();               
            }
        }
    }

    public void SelectLanguage( string lang )
    {
        DalmeRex.LocalizedText.CurrentLanguage = lang;        
    }
}
