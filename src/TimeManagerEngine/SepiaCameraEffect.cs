/*
 * Runs the camera's rendered image through the assigned material with Graphics.Blit, and copies
 * it through unchanged when no material is assigned.
 */
using UnityEngine;

namespace TimeManagerEngine
{
  public class SepiaCameraEffect : MonoBehaviour
  {
    [SerializeField]
    Material m_SepiaMaterial;

    //------------------------------------------------------------------------

    public void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
      if (m_SepiaMaterial == null)
      {
        Graphics.Blit(source, destination);
        return;
      }

      Graphics.Blit(source, destination, m_SepiaMaterial);
    }
  }
}
