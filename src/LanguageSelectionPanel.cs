using UnityEngine;

using UnityEngine.UI;

public class LanguageSelectionPanel : NormalPanel
{

    new void OnEnable()
    {
        base.OnEnable();

        // The button group is static: each enabled panel fills it with its own buttons.
        SelectionButton.group = transform.GetComponentsInChildren<SelectionButton>();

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
