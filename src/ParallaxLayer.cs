using UnityEngine;

using game;

/// <summary>
/// Tiles the sprites in m_set side by side, plus m_repetitions copies of the whole set, and scrolls
/// them left. When the leftmost node leaves the view it is moved behind the rightmost, so the strip
/// never runs out.
/// </summary>
[AddComponentMenu("Game/Parallax Layer")]
public class ParallaxLayer : MonoBehaviour
{
    public Vector2 m_positionOffset = Vector2.zero;
    public float m_smoothing = 1.0f;

    public bool m_alignLeft = true;

    public Transform[] m_set;
    public int m_repetitions;
    public ParallaxMeta m_meta;

    public bool m_fixedPosition;

    public bool fixedPosition
    {
        get { return m_fixedPosition; }
    }

    private const float m_visibilityOffset = 0.1f; // if something is half visible it might still be invisible to the player, so we add a small buffer

    /// <summary>
    /// Half width is read once from the sprite bounds, so scaling a sprite after creation does not
    /// update it.
    /// </summary>
    private class Node
    {
        public Node(GameObject gameObject)
        {
            transform = gameObject.transform;

            // Since every element in the set has to have the same width we can retrieve this in the initialization phase.
            spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            Debugger.Assert(spriteRenderer != null);
            halfWidth = spriteRenderer.bounds.extents.x;
            visible = true;
        }

        public Transform transform { get; private set; }
        public SpriteRenderer spriteRenderer { get; private set; }
        public float halfWidth { get; private set; }
        public bool visible { get; set; }

        public Vector3 position
        {
            get { return transform.position;  }
            set { transform.position = value;  }
        }
    };

    private RingBuffer<Node> m_nodes;

    /// <summary>
    /// Camera edges are read once in Start, so a camera that moves later is not followed.
    /// </summary>
    private float m_cameraLeftPosition;
    private float m_cameraRightPosition;

    private void Awake()
    {
        // With no sprites every later step would index an empty buffer. Disabling the component
        // stops the update callbacks.
        if (m_set.Length == 0)
        {
            enabled = false;

            return;
        }

        // Capacity equals the total node count: 3 sprites with 2 repetitions give 3 * (2 + 1) = 9
        // nodes.
        m_nodes = new RingBuffer<Node>(m_set.Length * (m_repetitions + 1));

        for (int i = 0; i < m_set.Length; ++i)
        {
            m_nodes.Add(new Node(m_set[i].gameObject));
        }

        for (int i = 0; i < m_repetitions; ++i)
        {
            for (int j = 0; j < m_set.Length; ++j)
            {
                // Clones start on their source's position. Start re-chains every node, so this is
                // only temporary.
                GameObject instance = Instantiate(m_set[j].gameObject) as GameObject;
                instance.transform.parent = transform;
                instance.transform.position = m_set[j].position;

                m_nodes.Add(new Node(instance));
            }
        }
    }

    private void Start()
    {
        PlayerCamera playerCamera = FindObjectOfType<PlayerCamera>();
        m_cameraLeftPosition = playerCamera.leftPosition.x;
        m_cameraRightPosition = playerCamera.rightPosition.x;

        if (m_alignLeft)
        {
            // Position first element so that its left edge is aligned to the left camera edge.
            Node firstNode = m_nodes.GetAt(0);
            Vector3 position = firstNode.position;
            // A center at left edge plus half width puts the sprite's left border on the camera
            // edge.
            position.x = m_cameraLeftPosition + firstNode.halfWidth;
            firstNode.position = position;
        }
        
        {
            // Add base offset.
            Node firstNode = m_nodes.GetAt(0);
            Vector3 position = firstNode.position;
            position.x += m_positionOffset.x;
            position.y += m_positionOffset.y;
            firstNode.position = position;
        }

        // Position subsequent sets so that their edges are aligned.
        for (int i = 1; i < m_nodes.Count; ++i)
        {
            Node previous = m_nodes.GetAt(i - 1);
            Vector3 position = previous.position;
            position.x += previous.halfWidth;

            Node current = m_nodes.GetAt(i);
            position.x += current.halfWidth;
            
            current.position = position;
        }

        UpdateVisibility();
    }

    private void FixedUpdate()
    {
        if (m_fixedPosition)
        {
            return;
        }

        // Scroll in x.
        float movement = m_meta != null ? m_meta.scrollSpeed : 0.0f;
        movement *= Time.fixedDeltaTime;
        Node first = m_nodes.GetAt(0);
        Vector3 position = first.position;
        // Mathf.Lerp clamps t to 0..1. A smoothing of 1 or more applies the full step, 0.5 applies
        // half. With speed 2 and a 0.02 s step, the full step is 0.04 units.
        position.x = Mathf.Lerp(position.x, position.x - movement, m_smoothing);
        first.position = position;

        // Position subsequent sets so that their edges are aligned.
        int count = m_nodes.Count;
        // Only the first node is moved. The others are rebuilt from it every step, so no gaps
        // build up between them.
        for (int i = 1; i < count; ++i)
        {
            Node previous = m_nodes.GetAt(i - 1);
            position = previous.position;
            position.x += previous.halfWidth;

            first = m_nodes.GetAt(i);
            position.x += first.halfWidth;
            first.position = position;
        }
    }

    private void Update()
    {
        if (m_fixedPosition)
        {
            return;
        }

        // Check if first set has left the camera.
        if (m_nodes.Count > 1)
        {
            Node first = m_nodes.GetAt(0);
            // Recycling waits until the node's right border, and so the whole node, is past the
            // left edge plus the buffer.
            float rightEdge = first.position.x + first.halfWidth;
            if (rightEdge < m_cameraLeftPosition - m_visibilityOffset)
            {
                Node last = m_nodes.GetAt(m_nodes.Count - 1);
                Vector3 position = last.position;
                position.x += last.halfWidth;
                position.x += first.halfWidth;
                // At most one node is recycled per frame.
                first.position = position;

                // Move the first set to the back of the ring buffer.
                m_nodes.Add(first);
            }
        }

        UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        // Enable/disable nodes based on visibility.
        int count = m_nodes.Count;
        for (int i = 0; i < count; ++i)
        {
            Node node = m_nodes.GetAt(i);

            float position = node.position.x;
            float halfWidth = node.halfWidth;

            // A node counts as visible while it overlaps the camera range widened by the buffer on
            // both sides.
            bool visible = (position - halfWidth <= m_cameraRightPosition + m_visibilityOffset && position + halfWidth >= m_cameraLeftPosition - m_visibilityOffset);
            // The renderer is touched only when visibility changes.
            if (node.visible != visible)
            {
                node.visible = visible;
                node.spriteRenderer.enabled = visible;
            }
        }
    }

}
