/*
 * UI bubble that shows the current chain count for one energy type. SetChain hides it when the
 * chain is zero or of the other type. Otherwise it shows the bubble, labels it with the count and
 * sets the front fill to the chain's progress through its bucket. Start builds the buckets from
 * ChainBalancing's bounds. When the chain enters a different bucket, the front and back fill
 * sprites swap, and reaching a bucket's max plays the highlight. Start must run before SetChain,
 * because it sets up the animator, label, buckets and sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using game;

[AddComponentMenu("GameUI/Chain Bubble")]
public class ChainBubble : MonoBehaviour
{
    public Image m_fillFront;
    public Image m_fillBack;
    public Image m_backdrop;
    public Image m_indicator;
    public EnergyType m_energyType = EnergyType.Water;
    public Color m_color = Color.magenta;

    class Bucket
    {
        public Bucket(int min, int max)
        {
            this.min = min;
            this.max = max;
        }
        public int min { get; set; }
        public int max { get; set; }

        bool IsInRange(int value)
        {
            return value >= min && value <= max;
        }
    }

    private readonly int IDLE = Animator.StringToHash("Idle");
    private readonly int DISAPPEAR = Animator.StringToHash("Disappear");
    private readonly int HIGHLIGHT = Animator.StringToHash("Highlight");
    private const string m_bounceAnimation = "ComboBounce";
    private const float m_textureSize = 128.0f;
    private const float m_uvOffset = 0.1f;

    private Animator m_animator;
    private Animation m_animation;
    private Text m_label;
    private ChainBalancing m_chainBalancing;
    private Sprite m_brightFill;
    private Sprite m_darkFill;
    private Bucket[] m_buckets;
    private Bucket m_currentBucket;
    private bool m_isVisible;

    public void SetChain(int chain, EnergyType type)
    {
        // A chain of the other energy type is treated as zero, so this bubble hides.
        if (type != m_energyType)
            chain = 0;

        if (chain == 0)
        {
            // Hiding restores the starting sprite pair, dark back and bright front, and returns to
            // the first bucket. The backdrop stays on until OnDisappearAnimationEnd.
            if (m_isVisible)
            {
                m_isVisible = false;
                m_fillBack.sprite = m_darkFill;
                m_fillBack.enabled = false;
                m_fillFront.sprite = m_brightFill;
                m_fillFront.enabled = false;
                m_indicator.enabled = false;
                m_label.text = string.Empty;
                m_animator.Play(DISAPPEAR, 0, 0.0f);
                m_currentBucket = m_buckets[0];
            }
        }
        else
        {
            if (!m_isVisible)
            {
                m_isVisible = true;
                m_backdrop.enabled = true;
                m_fillFront.enabled = true;
                m_indicator.enabled = true;
                m_animator.Play(IDLE, 0, 0.0f);
            }

            // A chain beyond the last bucket gives null. That also counts as a change and flips
            // the sprites, and CalculateScale then fills the bubble completely.
            Bucket bucket = GetBucket(chain);
            if (m_currentBucket != bucket)
            {
                m_currentBucket = bucket;
                FlipFilling();
            }

            // The highlight plays only on a bucket's top value, such as 6 for the default first
            // bucket.
            if (m_currentBucket != null && chain == m_currentBucket.max)
                m_animator.Play(HIGHLIGHT, 0, 0.0f);

            m_animation.Play(m_bounceAnimation, PlayMode.StopAll);
            m_label.text = chain.ToString();

            float scale = CalculateScale(chain, m_currentBucket);
            m_fillFront.fillAmount = scale;
        }
    }

    private void Start()
    {
        m_animator = GetComponent<Animator>();
        m_animation = GetComponentInChildren<Animation>();
        m_label = GetComponentInChildren<Text>();

        m_chainBalancing = GameManager.chainBalancing;
        CreateBuckets();

        m_label.text = string.Empty;
        m_label.color = m_color;

        m_backdrop.enabled = false;
        m_isVisible = false;
        m_fillFront.enabled = false;
        m_fillBack.enabled = false;
        m_indicator.enabled = false;

        m_brightFill = m_fillFront.sprite;
        m_darkFill = m_fillBack.sprite;
    }

    /// <summary>
    /// Swapping rather than assigning makes successive buckets alternate between the bright and
    /// dark sprites, with the previous bucket's sprite left on the enabled back image.
    /// </summary>
    private void FlipFilling()
    {
        Sprite tempSprite = m_fillFront.sprite;
        m_fillFront.sprite = m_fillBack.sprite;
        m_fillBack.sprite = tempSprite;
        m_fillBack.enabled = true;
    }

    //
    // There are 17 chain levels.
    // The bubble should scale up and for every x levels a new texture should be applies to improve
    // the look of the bubble. This method groups bounds into buckets.
    //
    private void CreateBuckets()
    {
        Debugger.Assert(m_chainBalancing != null);

        // First build packed buckets
        int count = m_chainBalancing.m_chainBounds.Length;
        m_buckets = new Bucket[count];

        for (int i = 0; i < count; ++i)
        {
            ChainBounds bounds = m_chainBalancing.m_chainBounds[i];
            // Every max is shifted up by one, and every min except the first is too.
            // ChainBalancing's default bounds (1-5, 6-10, 11-14, 15-17) become buckets 1-6, 7-11,
            // 12-15 and 16-18.
            int min = bounds.m_min + (i > 0 ? 1 : 0);
            int max = bounds.m_max + 1;
            m_buckets[i] = new Bucket(min, max);
        }

        // Set default bucket
        m_currentBucket = m_buckets[0];
    }

    private Bucket GetBucket(int chain)
    {
        for (int count = m_buckets.Length, i = 0; i < count; ++i)
        {
            Bucket bucket = m_buckets[i];
            if (chain >= bucket.min && chain <= bucket.max)
                return bucket;
        }

        return null;
    }

    private float CalculateScale(int chain, Bucket bucket)
    {
        if (bucket != null)
        {
            // Fraction of the bucket reached, counting the min as one step. For bucket 7-11 (range
            // 4), chain 9 gives (9 - 7 + 1) / 5 = 0.6 and chain 11 gives 1.0.
            int range = bucket.max - bucket.min;
            if (range > 0)
                return (float)(chain - bucket.min + 1) / (range + 1);
        }

        // A null bucket, or one whose min equals its max, shows a full fill.
        return 1.0f;
    }

    private void OnDisappearAnimationEnd()
    {
        // If SetChain made the bubble visible again before the disappear animation ended, the
        // backdrop stays on.
        if (!m_isVisible)
            m_backdrop.enabled = false;
    }
}
