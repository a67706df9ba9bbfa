/*
 * Once at Start, puts the localized string for stringId into the GameObject's text component,
 * preferring a tk2dTextMesh and falling back to a UI Text; with neither, nothing happens.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine
{
    public class LocalizationItem : MonoBehaviour
    {
        public string stringId;

        void Start()
        {
            tk2dTextMesh text = GetComponent<tk2dTextMesh>();
            if (text != null)
            {
                text.text = LocalizationManager.GetLocalizedString(stringId);
                text.Commit();
            }
            else
            {
                Text uIText = GetComponent<Text>();
                if (uIText)
                {
                    uIText.text = LocalizationManager.GetLocalizedString(stringId);
                }
            }
        }
    }
}
