/// <summary>
/// A die behaviour that reads its top face from its orientation and lets a single new touch toggle
/// a lock on it. Update raycasts the first touch against the collider and calls Touched, which acts
/// only while touchEnabled is set and toggles the lock only while Game.lockAllowed is true. A lock
/// tints the "Wuerfel" child red, freezes rotation and adjusts a Game counter. OnGUI labels the die
/// with its face number. Start must run first, since it stores the child's colour that unlocking
/// restores.
/// </summary>
[System.Serializable]
public class Dice0 : UnityEngine.MonoBehaviour
{
    public UnityEngine.Rect rect = new UnityEngine.Rect(0, 0, 80, 80);
    public int offsetX = 0;
    public int offsetY = 80;
    public bool isLocked;
    public bool touchEnabled;
    public UnityEngine.Color color;
    private bool longPressDetected;
    private bool newTouch;
    private float touchTime;
    public virtual void Start()
    {
        isLocked = false;
        color = transform.Find("Wuerfel").renderer.material.color;
    }
    public virtual void OnGUI()
    {
        if ((object)rigidbody != null)
        {
            UnityEngine.Vector3 screenPos = UnityEngine.Camera.main.WorldToScreenPoint(transform.position);
            // GUI space has y growing downward, so screen y is flipped against Screen.height; the
            // 25 and 150 shift the label away from the die's projected centre.
            rect.x = screenPos.x - 25;
            rect.y = UnityEngine.Screen.height - (screenPos.y + 150);
            if (longPressDetected && transform.Find("Wuerfel").renderer.enabled)
            {
                UnityEngine.GUIStyle style = new UnityEngine.GUIStyle();
                style.fontSize = 65;
                style.fontStyle = UnityEngine.FontStyle.Bold;
                style.normal.textColor = UnityEngine.Color.black;
                UnityEngine.GUI.Label(rect, string.Empty + DiceFace(), style);
            }
        }
    }
    /// <summary>
    /// Picks the local axis most parallel to world up by absolute dot product, and its sign picks
    /// one of that axis's two opposite faces: 1/6 on up, 2/5 on right, 3/4 on forward. Example:
    /// forward pointing straight up gives dotZ = 1 and the others 0, so the face is 3. On ties the
    /// later axis wins.
    /// </summary>
    public virtual int DiceFace()
    {
        UnityEngine.Vector3 globalUp = UnityEngine.Vector3.up;
        float dotX = UnityEngine.Vector3.Dot(transform.right, globalUp);
        float dotY = UnityEngine.Vector3.Dot(transform.up, globalUp);
        float dotZ = UnityEngine.Vector3.Dot(transform.forward, globalUp);
        float absDotX = UnityEngine.Mathf.Abs(dotX);
        float absDotY = UnityEngine.Mathf.Abs(dotY);
        float absDotZ = UnityEngine.Mathf.Abs(dotZ);
        int result;
        if (absDotX <= absDotY)
        {
            result = absDotY <= absDotZ ? dotZ > 0 ? 3 : 4 : dotY > 0 ? 1 : 6;
        }
        else
        {
            result = absDotX <= absDotZ ? dotZ > 0 ? 3 : 4 : dotX > 0 ? 2 : 5;
        }
        return result;
    }
    public virtual bool IsTouched(UnityEngine.Vector2 position)
    {
        UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(position);
        UnityEngine.RaycastHit hit = default(UnityEngine.RaycastHit);
        // Returns false when there is no collider; hits farther than 100 units are ignored.
        return collider && collider.Raycast(ray, out hit, 100.0f);
    }
    public virtual bool IsLocked()
    {
        return isLocked;
    }
    public virtual void Update()
    {
        if (UnityEngine.Input.touchCount == 1)
        {
            UnityEngine.Touch touch = UnityEngine.Input.GetTouch(0);
            // Only the Began phase counts, so a held finger toggles once rather than every frame.
            if (touch.phase == UnityEngine.TouchPhase.Began)
            {
                if (IsTouched(touch.position))
                {
                    Touched();
                }
            }
        }
    }
    public virtual void Hide()
    {
        transform.Find("Wuerfel").renderer.enabled = false;
    }
    public virtual void Show()
    {
        transform.Find("Wuerfel").renderer.enabled = true;
    }
    public virtual void DisableTouch()
    {
        touchEnabled = false;
    }
    public virtual void EnableTouch()
    {
        touchEnabled = true;
    }
    public virtual void Touched()
    {
        if (touchEnabled)
        {
            if (Game.lockAllowed)
            {
                if (!isLocked)
                {
                    transform.Find("Wuerfel").renderer.material.color = UnityEngine.Color.red;
                    // Frozen rotation keeps the top face fixed while the die is locked, and WakeUp
                    // makes a sleeping body take the change.
                    rigidbody.freezeRotation = true;
                    rigidbody.WakeUp();
                    Game.DecreaseDiceType0();
                    isLocked = true;
                }
                else
                {
                    transform.Find("Wuerfel").renderer.material.color = color;
                    rigidbody.freezeRotation = false;
                    rigidbody.WakeUp();
                    Game.IncreaseDiceType0();
                    isLocked = false;
                }
            }
            // The face is reported on every enabled touch, even when locking is not allowed.
            Game.ShowDiceFace(DiceFace());
        }
    }
}
