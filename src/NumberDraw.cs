/*
 * Draws floating numbers as rows of digit sprites that drift briefly, fade and disappear. A lazily
 * created singleton hangs under a "Misc" object and loads three digit sprite sheets. The public
 * Draw methods choose a sheet and call DrawNumber, which takes pooled sprite objects from a queue,
 * lays them out centred on the point, and records them as a NumberItem. Update ages each item,
 * moves it during its first moment, fades it after fadeTime, and after showTime returns its digits
 * to the pool. The pool is never shrunk.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NumberDraw : MonoBehaviour {
	/// <summary>
	/// World units per second for normal numbers, applied only while the item's timer is under
	/// moveTime.
	/// </summary>
	const float speed = 200f;
	const float moveTime = 0.2f;
	const float fadeTime = 0.5f;
	const float showTime = 0.75f;

	/// <summary>
	/// Crit numbers move twice as fast for half as long, so both cover the same distance: 400 × 0.1
	/// equals 200 × 0.2.
	/// </summary>
	const float speedCrit = 400f;
	const float moveTimeCrit = 0.1f;
	const float fadeTimeCrit = 0.5f;

    public Sprite []numbers1;
    public Sprite []numbers2;
    public Sprite []numbers3;

	/// <summary>
	/// Idle digit objects parked at Const.FAR_AWAY. DrawNumber dequeues from it only after Alloc
	/// has ensured there are enough.
	/// </summary>
	Queue<GameObject> m_NumberQueue = new Queue<GameObject>();
	
	/// <summary>
	/// Numbers on screen, oldest first. Update removes finished items from this list while walking
	/// it.
	/// </summary>
	LinkedList<NumberItem> m_Items = new LinkedList<NumberItem>();

	static NumberDraw m_Instance = null;
	/// <summary>
	/// The first access creates the object, and so does any access after OnDestroy has cleared the
	/// reference.
	/// </summary>
	public static NumberDraw instance {
		get {
			if(m_Instance == null){
				Init();
			}
			return m_Instance;
		}
	}
                                  
	/// <summary>
	/// Finds or creates the Misc parent, adds a NumberDraw child and loads the sheets. Awake runs
	/// inside AddComponent, so the first 50 pooled digits exist before the sprites are assigned.
	/// </summary>
	public static void Init(){
		GameObject go1 = GameObject.Find("Misc");
		if(go1 == null){
			go1 = new GameObject("Misc");
		}
		GameObject go2 = new GameObject("NumberDraw");
		go2.transform.SetParent(go1.transform);

		m_Instance = go2.AddComponent<NumberDraw>();

        // DrawNumber indexes each sheet by digit value, so the sprite for digit d must sit at
        // index d.
        m_Instance.numbers1 = Resources.LoadAll<Sprite>("Misc/Image/number");
        m_Instance.numbers2 = Resources.LoadAll<Sprite>("Misc/Image/number2");
        m_Instance.numbers3 = Resources.LoadAll<Sprite>("Misc/Image/number3");
	}

	void OnDestroy(){
		m_Instance = null;
	}

    public void DrawDamageUnit(int number, int damagedFaction, Vector3 p, bool crit){
        // Faction 1 gets numbers3; every other faction value gets numbers1.
        if(damagedFaction == 1){
            DrawNumber(numbers3, number, p, crit);
        } else {
            DrawNumber(numbers1, number, p, crit);
        }
    }
     
    public void DrawDamageShield(int number, int damagedFaction, Vector3 p, bool crit){
        DrawNumber(numbers2, number, p, crit);
    }
     
    public void DrawDamageArmor(int number, int damagedFaction, Vector3 p, bool crit){
        DrawNumber(numbers3, number, p, crit);
    }
     
    public void DrawNumberGreen(int number, Vector3 p, bool crit = false){
        DrawNumber(numbers1, number, p, crit);
    }
     
    public void DrawNumberYellow(int number, Vector3 p, bool crit = false){
        DrawNumber(numbers2, number, p, crit);
    }
     
    public void DrawNumberRed(int number, Vector3 p, bool crit = false){
        DrawNumber(numbers3, number, p, crit);
    }

	void DrawNumber(Sprite []numberSprite, int number, Vector3 p, bool crit){
		NumberItem ni = new NumberItem();
		ni.crit = crit;
		ni.timer = 0;

		// Widths are summed in world units as sprite pixel width divided by pixelsPerUnit. For
		// example, two 32-pixel digits at 100 pixels per unit give 0.64, doubled to 1.28 for a
		// crit.
		string s = number.ToString();
		// Tops up the pool so each Dequeue below finds an object.
		Alloc(s.Length);

		float totalWidth = 0;

		for(int i=0; i<s.Length; i++){
			GameObject go = m_NumberQueue.Dequeue();
			go.GetComponent<SpriteRenderer>().sprite = numberSprite[s[i] - '0'];
			go.GetComponent<SpriteRenderer>().color = Color.white;
			ni.numberList.Add(go);
			totalWidth += (go.GetComponent<SpriteRenderer>().sprite.rect.width)/go.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;
		}

		float scale = 1f;
		if(crit){
			scale = 2f;
			totalWidth *= 2f;
		}
		// Shifting left by half the width centres the row on p. Z is set to -5 for every number.
		p.x -= totalWidth/2f;
		p.z = -5f;

		for(int i=0; i<ni.numberList.Count; i++){
			ni.numberList[i].transform.position = p;
			ni.numberList[i].transform.eulerAngles = Vector3.zero;
			ni.numberList[i].transform.localScale = Vector3.one * scale;
			p.x += ni.numberList[i].GetComponent<SpriteRenderer>().sprite.rect.width * scale / ni.numberList[i].GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;
		}

		// Numbers above y = 0 drift downward and the rest upward, with a random sideways part
		// between -0.5 and 0.5.
		if(p.y > 0){
			ni.dir.y = -1f;
		} else {
			ni.dir.y = 1f;
		}
		ni.dir.x = UnityEngine.Random.Range(-0.5f, 0.5f);
		ni.dir.z = 0;

		m_Items.AddLast(ni);
	}

	/// <summary>
	/// Clears each digit's sprite, parks it far away and requeues it. Colour is reset to white when
	/// DrawNumber reuses it.
	/// </summary>
	void _RemoveNumber(NumberItem ni){
		for(int i=0; i<ni.numberList.Count; i++){
			ni.numberList[i].GetComponent<SpriteRenderer>().sprite = null;
			ni.numberList[i].transform.localPosition = Const.FAR_AWAY;
			m_NumberQueue.Enqueue(ni.numberList[i]);
		}
		ni.numberList.Clear();
		ni = null;
	}

	/// <summary>
	/// Creates only the shortfall: with 3 pooled and n = 5, two objects are made. If the pool
	/// already holds n or more, none are made.
	/// </summary>
	void Alloc(int n){
		for(int i=n-m_NumberQueue.Count; i>0; i--){
			GameObject go = new GameObject("Number");
			go.AddComponent<SpriteRenderer>();
			go.transform.SetParent(transform);
			go.GetComponent<SpriteRenderer>().sprite = null;
			go.transform.localPosition = Const.FAR_AWAY;
			m_NumberQueue.Enqueue(go);
		}
	}

	void Awake(){
		Alloc(50);
	}

	// Update is called once per frame
	void Update () {
		// While Common.pause is set, timers stop, so numbers freeze in place.
		if(Common.pause){
			return;
		}
		LinkedListNode<NumberItem> node = m_Items.First;
		while(node != null){//已显示
			node.Value.timer += Time.deltaTime;
			// After showTime (0.75 s) the digits go back to the pool. The next node is read before
			// Remove so the walk can continue.
			if(node.Value.timer > showTime){//移除
				_RemoveNumber(node.Value);
				LinkedListNode<NumberItem> node1 = node;
				node = node.Next;
				m_Items.Remove(node1);
			} else {
				NumberItem item = node.Value;
				for(int i=0; i<item.numberList.Count; i++){
					if(item.crit){
						float move = NumberDraw.speedCrit * Time.deltaTime;
						if(item.timer < moveTimeCrit){
							item.numberList[i].transform.position += item.dir * move;
						}
						if(item.timer > fadeTime){
							Color c = item.numberList[i].GetComponent<SpriteRenderer>().color;
							// Alpha falls linearly from 1 at fadeTime to 0 at 0.75 s; at timer
							// 0.625 it is 0.5. Crit and normal numbers share this fade.
							c.a = 1 - (item.timer - fadeTime)/0.25f;
							item.numberList[i].GetComponent<SpriteRenderer>().color = c;
						}
					} else {
						float move = NumberDraw.speed * Time.deltaTime;
						if(item.timer < moveTime){
							item.numberList[i].transform.position += item.dir * move;
						}
						if(item.timer > fadeTime){
							Color c = item.numberList[i].GetComponent<SpriteRenderer>().color;
							c.a = 1 - (item.timer - fadeTime)/0.25f;
							item.numberList[i].GetComponent<SpriteRenderer>().color = c;
						}
					}
				}
				node = node.Next;
			}
		}
	}
}
