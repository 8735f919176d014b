/*
 * Per-channel conflict state, reset by Clear for reuse.
 */
using UnityEngine;

public class SubChlUse
{
    public bool locked = false;  //发生冲突-通道交错时被锁住
    public int count = 0;    //发生冲突-通道重合时，记录当前重合的数量

    //把两个变量归零
    public void Clear()
    {
        locked   = false;
        count    = 0;
    }
}
