using UnityEngine;
using DG.Tweening;

/// <summary>
/// Camera of the world map. The menu's arrow buttons move it one page left or right within the
/// map's bounds; lockMove is set while such a move runs. MoveToStart returns it to the map's start
/// (after a difficulty switch).
/// </summary>
public class VSWorldMapCamera : MonoBehaviour
{
    public static VSWorldMapCamera instance;

    public float pageWidth = 1280f;
    public float minX = 0f;
    public float maxX = 3840f;
    public float moveTime = 0.5f;

    public bool lockMove;

    Vector3 _startPosition;
    // A newer move or MoveToStart makes a running move stop acting.
    int _move;

    void Awake()
    {
        instance = this;
        _startPosition = transform.position;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ButtonCtrlMove(int dir)
    {
        if (lockMove) return;
        float x = Mathf.Clamp(transform.position.x + dir * pageWidth, minX, maxX);
        if (Mathf.Approximately(x, transform.position.x)) return;
        lockMove = true;
        int move = ++_move;
        DOVirtual.Float(transform.position.x, x, moveTime, v =>
        {
            if (move != _move) return;
            Vector3 p = transform.position;
            p.x = v;
            transform.position = p;
        }).OnComplete(() =>
        {
            if (move == _move) lockMove = false;
        });
    }

    public void MoveToStart()
    {
        ++_move;
        lockMove = false;
        transform.position = _startPosition;
    }
}
