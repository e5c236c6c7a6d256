using UnityEngine;

/// <summary>
/// Reports a pointer drag: OnDragBegin when pressed, OnDragUpdate while held and moved, OnDragEnd
/// when released (or when this component is switched off mid-drag). screenPoint is the pointer's
/// screen position.
/// </summary>
[AddComponentMenu("Game/Screen Drag")]
public class ScreenDrag : MonoBehaviour
{
    public delegate void DragCallback(ScreenDrag screenDrag);

    public DragCallback OnDragBegin;
    public DragCallback OnDragUpdate;
    public DragCallback OnDragEnd;

    private Vector2 m_screenPoint;
    private bool m_dragging;

    public Vector2 screenPoint
    {
        get { return m_screenPoint; }
    }

    private void Update()
    {
        Vector2 point = Input.mousePosition;

        if (Input.GetMouseButtonDown(0))
        {
            m_dragging = true;
            m_screenPoint = point;
            if (OnDragBegin != null)
            {
                OnDragBegin(this);
            }
        }
        else if (m_dragging && Input.GetMouseButton(0))
        {
            if (point != m_screenPoint)
            {
                m_screenPoint = point;
                if (OnDragUpdate != null)
                {
                    OnDragUpdate(this);
                }
            }
        }
        else if (m_dragging)
        {
            m_screenPoint = point;
            EndDrag();
        }
    }

    private void OnDisable()
    {
        if (m_dragging)
        {
            EndDrag();
        }
    }

    private void EndDrag()
    {
        m_dragging = false;
        if (OnDragEnd != null)
        {
            OnDragEnd(this);
        }
    }
}
