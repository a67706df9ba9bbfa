/*
 * Tracks a window's show and hide state and its resting transform. A window starts hidden. Show
 * and Hide set the final state at once. Subclasses that animate call OnStartShow or OnStartHide,
 * during which IsShowed and IsHidden are both false and IsAnimatePlaying is true, and then call
 * OnFinishShow or OnFinishHide. Default position, scale and rotation are captured in Awake and
 * again on the first Show.
 */
using UnityEngine;

namespace TimeManagerEngine
{
public class wqWindow : MonoBehaviour
{
    [SerializeField] private string windowName;
    public string WindowName
    {
        get { return windowName; }
        set { windowName = value; }
    }
    
    
    private bool isAnimated;
    public bool IsAnimated
    {
        get { return isAnimated; }
        set { isAnimated = value; }
    }

    private bool isReverse;
    public bool IsReverse
    {
        get { return isReverse; }
        set { isReverse = value; }
    }

    private bool isAlternateAnims;
    public bool IsAlternateAnims
    {
        get { return isAlternateAnims; }
        set { isAlternateAnims = value; }
    }

    private bool isAnimatePlaying;
    public bool IsAnimatePlaying
    {
        get { return isAnimatePlaying; }
    }

    private bool isShowed;
    public bool IsShowed
    {
        get { return isShowed; }
    }

    private bool isHidden = true;
    public bool IsHidden
    {
        get { return isHidden; }
    }

    private bool isNeedNewPosition = false;
    private Vector3 newPosition = Vector3.zero;
    /// <summary>
    /// Setting this defers the move to the next Show, which applies it in world space and makes it
    /// the new default position.
    /// </summary>
    public Vector3 NewPosition
    {
        get { return newPosition; }
        set 
        { 
            newPosition = value;
            isNeedNewPosition = true;
        }
    }

    /// <summary>
    /// Set window layer. set 0f for ortographic camera
    /// </summary>
    /// <param name="layer">for workinc with perspective set 10-30</param>
    public virtual void SetLayer(float layer)
    {
        // Moves the window along world z only.
        var pos = transform.position;
        pos.z = layer;
        transform.position = pos;
    }

    protected Vector3 defaultPos = Vector3.zero;
    protected Vector3 defaultScale = Vector3.zero;
    protected Vector3 defaultRotation = Quaternion.identity.eulerAngles;
    private bool firstShow = true;
    protected virtual void Awake()
    {
        defaultPos = transform.localPosition;
        defaultScale = transform.localScale;
        defaultRotation = transform.localEulerAngles;
    }

    public virtual void Show()
    {
        if (isNeedNewPosition)
        {
            // Keeps the current world z, so a layer set by SetLayer survives the move.
            newPosition.z = transform.position.z;
            transform.position = newPosition;
            defaultPos = transform.localPosition;
            isNeedNewPosition = false;
        }
        
        isAnimatePlaying = false;
        isShowed = true;
        isHidden = false;

        // Recapturing here means the defaults reflect the transform at the first Show rather than
        // at Awake, so changes made between the two become the resting values.
        if (firstShow) 
        {	
            defaultPos = transform.localPosition;
            defaultScale = transform.localScale;
            defaultRotation = transform.localEulerAngles;
            firstShow = false;
        }
    }

    public virtual void Hide()
    {
        isAnimatePlaying = false;
        isShowed = false;
        isHidden = true;
    }
	
    protected virtual void OnStartShow()
    {
        isAnimatePlaying = true;
        isShowed = false;
        isHidden = false;
    }

    protected virtual void OnStartHide()
    {
        isAnimatePlaying = true;
        isShowed = false;
        isHidden = false;
    }

    protected virtual void OnFinishShow()
    {
        isAnimatePlaying = false;
        isShowed = true;
        isHidden = false;
    }

    protected virtual void OnFinishHide()
    {
        isAnimatePlaying = false;
        isShowed = false;
        isHidden = true;
    }
}
}
