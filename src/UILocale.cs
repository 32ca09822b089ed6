/*
 * Shows the localized phrase for key on a Text and/or TextMesh component on the same object.
 * GetTargets runs in Awake, before OnEnable. The text is re-fetched on every enable, so a
 * Localizator.Refresh takes effect the next time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILocale : MonoBehaviour
{
    Text label;
	TextMesh textMesh;
    public string key;
    public string text;

    void Awake()
    {
        GetTargets();
    }

    public void GetTargets()
    {
		// Either component may be absent. Set updates each one found, and does nothing if neither
		// exists.
		label = GetComponent<Text> ();
		textMesh = GetComponent<TextMesh> ();
    }

    public void Set(string text)
    {
        if (label)
        {
            label.text = text;
        }

		if (textMesh) 
		{
			textMesh.text = text;
		}
    }

    void OnEnable()
    {
        UpdateLabel();
    }

    void UpdateLabel()
    {
        Set(GetText());
    }

    public string GetText()
    {
        return Localizator.Get(key);
    }
}
