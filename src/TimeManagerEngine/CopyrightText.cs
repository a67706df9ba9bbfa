using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine
{
    public class CopyrightText : MonoBehaviour
    {
        public tk2dTextMesh copyrightText;
        public UnityEngine.UI.Text m_CopyrightText;

        private void Start()
        {
            if(copyrightText != null)
            {
                copyrightText.text = ProjectSettings.I.copyright;
                copyrightText.Commit();
            }
            else
            {
                // This assignment replaces any reference set in the Inspector.
                m_CopyrightText = GetComponent<Text>();
                if(m_CopyrightText != null)
                {
                    m_CopyrightText.text = ProjectSettings.I.copyright;
                }

            }

        }
    }
}
