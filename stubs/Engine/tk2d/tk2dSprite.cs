// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite) and tk2dSpriteAnimator: state only (no sprite
// collections or art here; SetSprite records the name).
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] protected Color _color = Color.white;
    [SerializeField] protected Vector3 _scale = new Vector3(1f, 1f, 1f);
    [SerializeField] protected int _spriteId = 0;
    [SerializeField] private string _spriteName;
    // Local bounds of the sprite mesh (zero: the art is missing).
    [SerializeField] private Bounds _bounds;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    // Switches to the named sprite of the current collection; there is no collection data here,
    // so every name is taken.
    public bool SetSprite(string spriteName)
    {
        _spriteName = spriteName;
        return true;
    }

    public void SetSprite(int newSpriteId)
    {
        _spriteId = newSpriteId;
    }

    public Bounds GetBounds()
    {
        return new Bounds(
            new Vector3(_bounds.center.x * _scale.x, _bounds.center.y * _scale.y, _bounds.center.z * _scale.z),
            new Vector3(_bounds.size.x * Mathf.Abs(_scale.x), _bounds.size.y * Mathf.Abs(_scale.y), _bounds.size.z * Mathf.Abs(_scale.z)));
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public bool Playing { get; private set; }

    public void Play()
    {
        Playing = true;
    }
}
