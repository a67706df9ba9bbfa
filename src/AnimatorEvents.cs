/*
 * Exposes four methods for animation events and forwards each to a UnityEvent set in the
 * inspector. This lets a panel's open and close animations trigger other actions at their start
 * and end.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimatorEvents : MonoBehaviour
{
  /// <summary>
  /// Each event is serialized on the component, and invoking one that has no listeners does
  /// nothing.
  /// </summary>
  [SerializeField]
  UnityEvent m_OnStartOpen;

  [SerializeField]
  UnityEvent m_OnEndOpen;

  [SerializeField]
  UnityEvent m_OnStartClose;

  [SerializeField]
  UnityEvent m_OnEndClose;

  //------------------------------------------------------------------------

  public void PanelStartOpenEvent ()
  {
    m_OnStartOpen.Invoke ();
  }

  //------------------------------------------------------------------------

  public void PanelEndOpenEvent ()
  {
    m_OnEndOpen.Invoke ();
  }

  //------------------------------------------------------------------------

  public void PanelStartCloseEvent ()
  {
    m_OnStartClose.Invoke ();
  }

  //------------------------------------------------------------------------

  public void PanelEndCloseEvent ()
  {
    m_OnEndClose.Invoke ();
  }
}
